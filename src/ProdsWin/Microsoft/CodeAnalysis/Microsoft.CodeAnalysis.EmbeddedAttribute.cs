namespace Microsoft.CodeAnalysis
{
    using global::System;
    using global::System.CodeDom.Compiler;

    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::Microsoft.CodeAnalysis.EmbeddedAttribute]
#if MICROSOFT_CODEANALYSIS_EMBEDDEDATTRIBUTE_PUBLIC
    public
#else
#endif
    sealed class EmbeddedAttribute : global::System.Attribute
    {
        public EmbeddedAttribute()
            : base()
        {
            return;
        }
    }
}
