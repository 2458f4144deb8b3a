// Stand-in for the Lua binding (xLua's LuaDLL), handed on to KeraLua (real Lua 5.4).
using System;
using KLua = KeraLua.Lua;

namespace XLua.LuaDLL
{
    /// <summary>A C# function Lua can call: reads its arguments from L, returns how many results it pushed.</summary>
    public delegate int lua_CSFunction(IntPtr L);

    /// <summary>The Lua C API calls the generated wraps make.</summary>
    public static class Lua
    {
        // Message of a luaL_error not yet raised. The registered function's dispatcher takes it when the
        // function returns and the function's Lua wrapper raises it with error(), so no longjmp crosses
        // managed frames.
        [ThreadStatic] internal static string pendingError;

        internal static KLua State(IntPtr L)
        {
            return KLua.FromIntPtr(L);
        }

        public static int lua_gettop(IntPtr L)
        {
            return State(L).GetTop();
        }

        /// <summary>A string, or a number in its string form; null for any other value.</summary>
        public static string lua_tostring(IntPtr L, int index)
        {
            KLua state = State(L);
            switch (state.Type(index))
            {
                case KeraLua.LuaType.String:
                    return state.ToString(index, false);
                case KeraLua.LuaType.Number:
                    // Converted on a copy, so the argument itself stays a number.
                    state.PushCopy(index);
                    string text = state.ToString(-1, false);
                    state.Pop(1);
                    return text;
                default:
                    return null;
            }
        }

        public static void lua_pushboolean(IntPtr L, bool value)
        {
            State(L).PushBoolean(value);
        }

        /// <summary>Pushes the string, or nil for null.</summary>
        public static void lua_pushstring(IntPtr L, string value)
        {
            if (value == null)
                State(L).PushNil();
            else
                State(L).PushString(value);
        }

        /// <summary>
        /// Raises a Lua error with the message once the calling C# function returns (return its result).
        /// </summary>
        public static int luaL_error(IntPtr L, string message)
        {
            pendingError = message ?? "error";
            return 0;
        }
    }
}
