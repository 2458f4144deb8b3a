// Stand-in for the Lua binding's ObjectTranslator, handed on to KeraLua: carries C# objects and functions
// into the Lua state and reads Lua values back.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using XLua.LuaDLL;
using KLua = KeraLua.Lua;
using LuaType = KeraLua.LuaType;
using LuaStatus = KeraLua.LuaStatus;
using LuaRegistry = KeraLua.LuaRegistry;

namespace XLua
{
    public class ObjectTranslator
    {
        // Lua helpers the translator builds on. A registered C# function is a C closure returning
        // true and its results, or false and a luaL_error message; wrap() turns it into a Lua function
        // that raises that message with error(), so errors never longjmp across managed frames.
        const string Bootstrap = @"
local CS = {}
_G.CS = CS
local helpers = {}

local function check(ok, ...)
    if ok then return ... end
    error((...), 2)
end

function helpers.wrap(f)
    return function(...) return check(f(...)) end
end

-- Metatable of a registered type: methods, then getters, on read; setters on write.
function helpers.objmeta(methods, getters, setters, typename)
    return {
        __index = function(obj, key)
            local method = methods[key]
            if method ~= nil then return method end
            local getter = getters[key]
            if getter ~= nil then return getter(obj) end
            return nil
        end,
        __newindex = function(obj, key, value)
            local setter = setters[key]
            if setter == nil then
                error('cannot set ' .. tostring(key) .. ' of ' .. typename, 2)
            end
            setter(obj, value)
        end,
    }
end

-- Puts a class table at CS.<dotted path>.
function helpers.publish(path, cls)
    local names = {}
    for name in string.gmatch(path, '[^%.]+') do names[#names + 1] = name end
    local t = CS
    for i = 1, #names - 1 do
        t[names[i]] = t[names[i]] or {}
        t = t[names[i]]
    end
    t[names[#names]] = cls
end

-- t.a.b.c for the path 'a.b.c'; nil when a step is missing.
function helpers.getinpath(t, path)
    for name in string.gmatch(path, '[^%.]+') do
        local kind = type(t)
        if kind ~= 'table' and kind ~= 'userdata' then return nil end
        t = t[name]
    end
    return t
end

function helpers.traceback(message)
    return debug.traceback(tostring(message), 2)
end

return helpers
";

        internal readonly LuaEnv luaEnv;
        internal bool closing;

        // C# objects held by Lua userdata, by the id written in the userdata; __gc drops them.
        readonly Dictionary<int, object> objects = new Dictionary<int, object>();
        int nextObjectId = 1;
        // Registered C# functions, by the id their C closure carries (this also keeps the delegates alive).
        readonly List<lua_CSFunction> functions = new List<lua_CSFunction>();
        // Metatables (registry refs) of registered types, and the pointers of all metatables made here.
        readonly Dictionary<Type, int> typeMetas = new Dictionary<Type, int>();
        readonly HashSet<IntPtr> metaPointers = new HashSet<IntPtr>();
        int plainMeta;
        int wrapRef, objMetaRef, publishRef, getInPathRef, tracebackRef;

        // One native entry for all registered functions, and the object metamethods; static, so they stay alive.
        static readonly KeraLua.LuaFunction dispatch = Dispatch;
        static readonly KeraLua.LuaFunction gc = Gc;
        static readonly KeraLua.LuaFunction toString = ToStringMeta;

        internal ObjectTranslator(LuaEnv env)
        {
            luaEnv = env;
        }

        internal void Init(KLua state)
        {
            if (state.LoadString(Bootstrap, "=xlua") != LuaStatus.OK || state.PCall(0, 1, 0) != LuaStatus.OK)
                throw new LuaException(state.ToString(-1, false));
            wrapRef = FieldRef(state, "wrap");
            objMetaRef = FieldRef(state, "objmeta");
            publishRef = FieldRef(state, "publish");
            getInPathRef = FieldRef(state, "getinpath");
            tracebackRef = FieldRef(state, "traceback");
            state.Pop(1);
            state.NewTable();
            plainMeta = KeepMeta(state);
        }

        static int FieldRef(KLua state, string name)
        {
            state.GetField(-1, name);
            return state.Ref(LuaRegistry.Index);
        }

        internal static void PushRef(KLua state, int reference)
        {
            state.RawGetInteger(LuaRegistry.Index, reference);
        }

        /// <summary>Gives the metatable on the top the object metamethods and keeps it (popped) in the registry.</summary>
        int KeepMeta(KLua state)
        {
            state.PushCFunction(gc);
            state.SetField(-2, "__gc");
            state.PushCFunction(toString);
            state.SetField(-2, "__tostring");
            metaPointers.Add(state.ToPointer(-1));
            return state.Ref(LuaRegistry.Index);
        }

        /// <summary>
        /// Calls the function under the nargs arguments on the top in protected mode; leaves nresults
        /// results (-1: all). A Lua error becomes a LuaException carrying the message and traceback.
        /// </summary>
        /// <summary>The values above top, as C# objects.</summary>
        internal object[] Results(KLua state, int top)
        {
            object[] results = new object[state.GetTop() - top];
            for (int i = 0; i < results.Length; i++)
                results[i] = GetObject(state.Handle, top + 1 + i, typeof(object));
            return results;
        }

        internal void Call(KLua state, int nargs, int nresults)
        {
            int func = state.GetTop() - nargs;
            PushRef(state, tracebackRef);
            state.Insert(func);
            LuaStatus status = state.PCall(nargs, nresults, func);
            state.Remove(func);
            if (status != LuaStatus.OK)
            {
                string message = state.ToString(-1, false) ?? status.ToString();
                state.Pop(1);
                throw new LuaException(message);
            }
        }

        /// <summary>Pushes a C# function as a Lua function (luaL_error in it raises a Lua error).</summary>
        internal void PushCSFunction(IntPtr L, lua_CSFunction func)
        {
            KLua state = KLua.FromIntPtr(L);
            PushRef(state, wrapRef);
            state.PushInteger(functions.Count);
            functions.Add(func);
            state.PushCClosure(dispatch, 1);
            Call(state, 1, 1);
        }

        static int Dispatch(IntPtr L)
        {
            KLua state = KLua.FromIntPtr(L);
            int results = 0;
            string error;
            Lua.pendingError = null;
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                lua_CSFunction func = translator.functions[(int)state.ToInteger(KLua.UpValueIndex(1))];
                results = func(L);
                error = Lua.pendingError;
            }
            catch (Exception e)
            {
                error = "c# exception:" + e;
            }
            Lua.pendingError = null;
            if (error != null)
            {
                state.PushBoolean(false);
                state.PushString(error);
                return 2;
            }
            state.PushBoolean(true);
            state.Insert(-(results + 1));
            return results + 1;
        }

        static int Gc(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                if (translator != null && !translator.closing)
                    translator.objects.Remove(Marshal.ReadInt32(KLua.FromIntPtr(L).ToUserData(1)));
            }
            catch (Exception)
            {
            }
            return 0;
        }

        static int ToStringMeta(IntPtr L)
        {
            object obj = null;
            string text;
            try
            {
                obj = ObjectTranslatorPool.Instance.Find(L).FastGetCSObj(L, 1);
                text = obj == null ? "null" : obj.ToString();
            }
            catch (Exception)
            {
                text = obj == null ? "c# object" : obj.GetType().Name;
            }
            KLua.FromIntPtr(L).PushString(text);
            return 1;
        }

        /// <summary>Pushes a C# object as userdata (nil for null); a registered type's has its members.</summary>
        public void Push(IntPtr L, object obj)
        {
            KLua state = KLua.FromIntPtr(L);
            if (obj == null)
            {
                state.PushNil();
                return;
            }
            int id = nextObjectId++;
            objects[id] = obj;
            Marshal.WriteInt32(state.NewUserData(sizeof(int)), id);
            PushRef(state, MetaFor(obj.GetType()));
            state.SetMetaTable(-2);
        }

        int MetaFor(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (typeMetas.TryGetValue(t, out int meta))
                    return meta;
            }
            return plainMeta;
        }

        /// <summary>Pushes null as nil, booleans, numbers and strings as Lua values, Lua references as themselves, anything else as an object.</summary>
        public void PushAny(IntPtr L, object obj)
        {
            KLua state = KLua.FromIntPtr(L);
            switch (obj)
            {
                case null:
                    state.PushNil();
                    break;
                case bool b:
                    state.PushBoolean(b);
                    break;
                case string s:
                    state.PushString(s);
                    break;
                case sbyte or byte or short or ushort or int or uint or long:
                    state.PushInteger(Convert.ToInt64(obj));
                    break;
                case ulong or float or double or decimal:
                    state.PushNumber(Convert.ToDouble(obj));
                    break;
                case LuaBase reference:
                    reference.Push(state);
                    break;
                default:
                    Push(L, obj);
                    break;
            }
        }

        /// <summary>The C# object of a userdata this translator pushed, else null.</summary>
        public object FastGetCSObj(IntPtr L, int index)
        {
            KLua state = KLua.FromIntPtr(L);
            if (state.Type(index) != LuaType.UserData || !state.GetMetaTable(index))
                return null;
            bool ours = metaPointers.Contains(state.ToPointer(-1));
            state.Pop(1);
            if (!ours)
                return null;
            objects.TryGetValue(Marshal.ReadInt32(state.ToUserData(index)), out object obj);
            return obj;
        }

        /// <summary>The value at index as C#: bool, long or double (a primitive type converts), string, LuaFunction, LuaTable, object, or null.</summary>
        public object GetObject(IntPtr L, int index, Type type)
        {
            KLua state = KLua.FromIntPtr(L);
            switch (state.Type(index))
            {
                case LuaType.Boolean:
                    return state.ToBoolean(index);
                case LuaType.Number:
                    object number = state.IsInteger(index) ? state.ToInteger(index) : (object)state.ToNumber(index);
                    return type.IsPrimitive ? Convert.ChangeType(number, type) : number;
                case LuaType.String:
                    return state.ToString(index, false);
                case LuaType.Function:
                    state.PushCopy(index);
                    return new LuaFunction(state.Ref(LuaRegistry.Index), luaEnv);
                case LuaType.Table:
                    state.PushCopy(index);
                    return new LuaTable(state.Ref(LuaRegistry.Index), luaEnv);
                case LuaType.UserData:
                    return FastGetCSObj(L, index);
                default:
                    return null;
            }
        }

        /// <summary>Whether the value at index can be passed as a T (nil for any reference type).</summary>
        public bool Assignable<T>(IntPtr L, int index)
        {
            return Assignable(L, index, typeof(T));
        }

        internal bool Assignable(IntPtr L, int index, Type type)
        {
            KLua state = KLua.FromIntPtr(L);
            switch (state.Type(index))
            {
                case LuaType.None:
                case LuaType.Nil:
                    return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
                case LuaType.Boolean:
                    return type.IsAssignableFrom(typeof(bool));
                case LuaType.Number:
                    return type.IsAssignableFrom(typeof(double)) || (type.IsPrimitive && type != typeof(bool));
                case LuaType.String:
                    return type.IsAssignableFrom(typeof(string));
                case LuaType.Function:
                    return type.IsAssignableFrom(typeof(LuaFunction));
                case LuaType.Table:
                    return type.IsAssignableFrom(typeof(LuaTable));
                case LuaType.UserData:
                    return type.IsInstanceOfType(FastGetCSObj(L, index));
                default:
                    return false;
            }
        }

        /// <summary>Makes the method, getter and setter tables on the top (popped) the type's instance metatable.</summary>
        internal void RegisterObjectMeta(IntPtr L, Type type)
        {
            KLua state = KLua.FromIntPtr(L);
            PushRef(state, objMetaRef);
            state.Insert(-4);
            state.PushString(type.FullName);
            Call(state, 4, 1);
            typeMetas[type] = KeepMeta(state);
        }

        /// <summary>Publishes the class table on the top (popped) as CS.&lt;path&gt;.</summary>
        internal void Publish(IntPtr L, string path)
        {
            KLua state = KLua.FromIntPtr(L);
            PushRef(state, publishRef);
            state.PushString(path);
            state.PushCopy(-3);
            Call(state, 2, 0);
            state.Pop(1);
        }

        /// <summary>Pushes table.path (see helpers.getinpath) for the table reference.</summary>
        internal void PushInPath(KLua state, LuaBase table, string path)
        {
            PushRef(state, getInPathRef);
            table.Push(state);
            state.PushString(path);
            Call(state, 2, 1);
        }
    }
}
