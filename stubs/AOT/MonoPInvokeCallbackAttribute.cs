// Stand-in for the AOT attribute (AOT.MonoPInvokeCallbackAttribute) that marks native callbacks.
using System;

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }
}
