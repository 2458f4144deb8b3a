// Stand-in for the Lua binding's LuaBase, handed on to KeraLua: a C# handle on a Lua value (a registry reference).
using System;
using KLua = KeraLua.Lua;
using LuaRegistry = KeraLua.LuaRegistry;

namespace XLua
{
    public abstract class LuaBase : IDisposable
    {
        protected int luaReference;
        protected LuaEnv luaEnv;
        private bool disposed;

        protected LuaBase(int reference, LuaEnv env)
        {
            luaReference = reference;
            luaEnv = env;
        }

        internal void Push(KLua state)
        {
            ObjectTranslator.PushRef(state, luaReference);
        }

        /// <summary>Lets Lua collect the value.</summary>
        public virtual void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            if (!luaEnv.disposed)
                luaEnv.state.Unref(LuaRegistry.Index, luaReference);
        }
    }
}
