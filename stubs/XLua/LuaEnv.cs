// Stand-in for the Lua binding's LuaEnv, handed on to KeraLua: one real Lua 5.4 state with the standard libraries.
using System;
using System.Text;
using KLua = KeraLua.Lua;
using LuaStatus = KeraLua.LuaStatus;
using LuaRegistry = KeraLua.LuaRegistry;

namespace XLua
{
    public class LuaEnv : IDisposable
    {
        internal KLua state;
        internal ObjectTranslator translator;
        internal bool disposed;
        private LuaTable global;

        public LuaEnv()
        {
            state = new KLua(true);
            state.Encoding = Encoding.UTF8;
            translator = new ObjectTranslator(this);
            ObjectTranslatorPool.Instance.Add(state.Handle, translator);
            translator.Init(state);
            state.PushGlobalTable();
            global = new LuaTable(state.Ref(LuaRegistry.Index), this);
        }

        /// <summary>The Lua state, for the generated wraps' __Register.</summary>
        public IntPtr L
        {
            get { return state.Handle; }
        }

        /// <summary>The global table.</summary>
        public LuaTable Global
        {
            get { return global; }
        }

        /// <summary>Runs a chunk and returns its results; a syntax or runtime error throws LuaException.</summary>
        public object[] DoString(string chunk, string chunkName = "chunk")
        {
            int top = state.GetTop();
            try
            {
                if (state.LoadString(chunk, chunkName) != LuaStatus.OK)
                    throw new LuaException(state.ToString(-1, false));
                translator.Call(state, 0, -1);
                return translator.Results(state, top);
            }
            finally
            {
                state.SetTop(top);
            }
        }

        /// <summary>Closes the state (the C# objects it held are let go).</summary>
        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            translator.closing = true;
            IntPtr handle = state.Handle;
            state.Close();
            ObjectTranslatorPool.Instance.Remove(handle);
        }
    }

    /// <summary>A Lua error (message and traceback) seen from C#.</summary>
    public class LuaException : Exception
    {
        public LuaException(string message) : base(message)
        {
        }
    }
}
