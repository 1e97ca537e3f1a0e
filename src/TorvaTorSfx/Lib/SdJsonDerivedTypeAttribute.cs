using System;
using System.Text.Json.Serialization;

namespace Diag.Lib;

/// <summary>
/// Attribute to specify derived class information of a base type.
/// This class uses the System.Text.Json library.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true, Inherited = false)]
public class SdJsonDerivedTypeAttribute : JsonDerivedTypeAttribute
{
    /// <summary>
    /// Gets or sets the type for which this derived type is to be registered for.
    /// </summary>
    public Type RegisterFor { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="SdJsonDerivedTypeAttribute"/> class.
    /// </summary>
    /// <param name="derivedType">The type used by the attributed type.</param>
    /// <param name="registerFor">The type for which this derived type is to be registered for.</param>
    public SdJsonDerivedTypeAttribute(Type derivedType, Type registerFor)
        : base(derivedType)
    {
        // RegisterFor is the base type whose contract receives the derived type. It can differ
        // from the type the attribute is placed on.
        RegisterFor = registerFor;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SdJsonDerivedTypeAttribute"/> class.
    /// </summary>
    /// <param name="derivedType">The type used by the attributed type.</param>
    /// <param name="typeDiscriminator">The contract name of the derived type.</param>
    /// <param name="registerFor">The type for which this derived type is to be registered for.</param>
    public SdJsonDerivedTypeAttribute(Type derivedType, string typeDiscriminator, Type registerFor)
        : base(derivedType, typeDiscriminator)
    {
        // Stores the target base type. The string discriminator is kept by the base attribute, and
        // Add writes it back out with ToString.
        RegisterFor = registerFor;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SdJsonDerivedTypeAttribute"/> class.
    /// </summary>
    /// <param name="derivedType">The type used by the attributed type.</param>
    /// <param name="typeDiscriminator">The integer contract name of the derived type.</param>
    /// <param name="registerFor">The type for which this derived type is to be registered for.</param>
    public SdJsonDerivedTypeAttribute(Type derivedType, int typeDiscriminator, Type registerFor)
        : base(derivedType, typeDiscriminator)
    {
        // Stores the target base type. An integer discriminator reaches the registry as its
        // decimal string form, so 5 becomes "5". That makes it a string discriminator and no
        // longer an integer one.
        RegisterFor = registerFor;
    }
}
