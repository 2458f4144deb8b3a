// Stand-in for the Lua binding's Utils (type registration the generated wraps call), handed on to KeraLua.
using System;
using XLua.LuaDLL;
using KLua = KeraLua.Lua;

namespace XLua
{
    public static class Utils
    {
        // Stack slots of the tables BeginObjectRegister pushes, as RegisterFunc takes them.
        public const int METHOD_IDX = -3;
        public const int GETTER_IDX = -2;
        public const int SETTER_IDX = -1;

        /// <summary>Pushes the method, getter and setter tables of the type's instances.</summary>
        public static void BeginObjectRegister(Type type, IntPtr L, ObjectTranslator translator, int meta_count, int method_count,
            int getter_count, int setter_count, int type_id = -1)
        {
            KLua state = KLua.FromIntPtr(L);
            state.CreateTable(0, method_count);
            state.CreateTable(0, getter_count);
            state.CreateTable(0, setter_count);
        }

        /// <summary>Puts the C# function under name in the table at idx (METHOD_IDX, GETTER_IDX or SETTER_IDX).</summary>
        public static void RegisterFunc(IntPtr L, int idx, string name, lua_CSFunction func)
        {
            ObjectTranslatorPool.Instance.Find(L).PushCSFunction(L, func);
            KLua.FromIntPtr(L).SetField(idx - 1, name);
        }

        /// <summary>
        /// Turns the three tables into the metatable the type's instances get (and pops them). The indexers
        /// and base type (null in the wraps here) are not used.
        /// </summary>
        public static void EndObjectRegister(Type type, IntPtr L, ObjectTranslator translator, lua_CSFunction csIndexer,
            lua_CSFunction csNewIndexer, Type base_type, lua_CSFunction arrayIndexer, lua_CSFunction arrayNewIndexer)
        {
            translator.RegisterObjectMeta(L, type);
        }

        /// <summary>Pushes the class table; calling it calls creator (with the class table as argument 1).</summary>
        public static void BeginClassRegister(Type type, IntPtr L, lua_CSFunction creator, int class_field_count,
            int static_getter_count, int static_setter_count)
        {
            KLua state = KLua.FromIntPtr(L);
            state.CreateTable(0, class_field_count);
            state.NewTable();
            if (creator != null)
            {
                ObjectTranslatorPool.Instance.Find(L).PushCSFunction(L, creator);
                state.SetField(-2, "__call");
            }
            state.SetMetaTable(-2);
        }

        /// <summary>Publishes the class table as CS.&lt;full type name&gt; (e.g. CS.AutoLoadADS) and pops it.</summary>
        public static void EndClassRegister(Type type, IntPtr L, ObjectTranslator translator)
        {
            translator.Publish(L, type.FullName.Replace('+', '.'));
        }
    }
}
