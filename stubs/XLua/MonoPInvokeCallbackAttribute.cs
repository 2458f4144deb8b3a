// Stand-in for the Lua binding's MonoPInvokeCallbackAttribute (marks a callback for AOT), handed on to KeraLua; nothing to do on .NET.
using System;

namespace XLua
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type t)
        {
        }
    }
}
