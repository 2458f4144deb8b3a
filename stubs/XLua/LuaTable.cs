// Stand-in for the Lua binding's LuaTable, handed on to KeraLua: a Lua table seen from C#.
using KLua = KeraLua.Lua;

namespace XLua
{
    public class LuaTable : LuaBase
    {
        public LuaTable(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }

        /// <summary>The value at a dotted path ("Module.function"); default when missing or not a T.</summary>
        public T GetInPath<T>(string path)
        {
            KLua state = luaEnv.state;
            int top = state.GetTop();
            try
            {
                luaEnv.translator.PushInPath(state, this, path);
                if (!luaEnv.translator.Assignable(state.Handle, -1, typeof(T)))
                    return default(T);
                return (T)luaEnv.translator.GetObject(state.Handle, -1, typeof(T));
            }
            finally
            {
                state.SetTop(top);
            }
        }
    }
}
