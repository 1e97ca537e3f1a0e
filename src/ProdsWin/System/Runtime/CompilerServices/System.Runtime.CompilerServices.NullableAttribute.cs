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
        global::System.AttributeTargets.Event |
        global::System.AttributeTargets.Field |
        global::System.AttributeTargets.GenericParameter |
        global::System.AttributeTargets.Parameter |
        global::System.AttributeTargets.Property |
        global::System.AttributeTargets.ReturnValue, AllowMultiple = false, Inherited = false)]
#if NULLABLE_ATTRIBUTE_PUBLIC
    public
#else
    #endif
    sealed class NullableAttribute : global::System.Attribute
    {
        public readonly byte[] NullableFlags;

        public NullableAttribute(byte e)
        {
            this.NullableFlags = new byte[] { e };
        }
        public NullableAttribute(byte[] e)
        {
            this.NullableFlags = e;
        }
    }
}
