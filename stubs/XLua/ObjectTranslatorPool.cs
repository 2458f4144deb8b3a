// Stand-in for the Lua binding's ObjectTranslatorPool, handed on to KeraLua: the translator of each Lua state.
using System;
using System.Collections.Generic;
using KLua = KeraLua.Lua;

namespace XLua
{
    public class ObjectTranslatorPool
    {
        public static ObjectTranslatorPool Instance { get; } = new ObjectTranslatorPool();

        readonly Dictionary<IntPtr, ObjectTranslator> translators = new Dictionary<IntPtr, ObjectTranslator>();

        internal void Add(IntPtr L, ObjectTranslator translator)
        {
            translators[L] = translator;
        }

        internal void Remove(IntPtr L)
        {
            translators.Remove(L);
        }

        /// <summary>The translator of L's state (L may be one of its coroutines), or null.</summary>
        public ObjectTranslator Find(IntPtr L)
        {
            if (translators.TryGetValue(L, out ObjectTranslator translator))
                return translator;
            KLua state = KLua.FromIntPtr(L);
            if (state != null && translators.TryGetValue(state.MainThread.Handle, out translator))
                return translator;
            return null;
        }
    }
}
