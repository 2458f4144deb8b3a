// Stand-in for the Lua binding's LuaFunction, handed on to KeraLua: a Lua function callable from C#.
using KLua = KeraLua.Lua;

namespace XLua
{
    public class LuaFunction : LuaBase
    {
        public LuaFunction(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }

        /// <summary>Calls the function with the arguments (see ObjectTranslator.PushAny); a Lua error throws LuaException.</summary>
        public object[] Call(params object[] args)
        {
            KLua state = luaEnv.state;
            ObjectTranslator translator = luaEnv.translator;
            int top = state.GetTop();
            int count = args == null ? 0 : args.Length;
            try
            {
                state.CheckStack(count + 2);
                Push(state);
                for (int i = 0; i < count; i++)
                    translator.PushAny(state.Handle, args[i]);
                translator.Call(state, count, -1);
                return translator.Results(state, top);
            }
            finally
            {
                state.SetTop(top);
            }
        }
    }
}
