#pragma warning disable

namespace System.Runtime.CompilerServices
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Text;
    using global::System.Threading;

    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.AttributeUsage(
        global::System.AttributeTargets.Class |
        global::System.AttributeTargets.Struct |
        global::System.AttributeTargets.Method |
        global::System.AttributeTargets.Interface |
        global::System.AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
#if NULLABLE_ATTRIBUTE_PUBLIC
    public
#else
    #endif
    sealed class NullableContextAttribute : global::System.Attribute
    {
        public readonly byte Flag;

        public NullableContextAttribute(byte e)
        {
            this.Flag = e;
        }
    }
}
