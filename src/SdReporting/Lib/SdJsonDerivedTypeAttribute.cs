/*
 * Extends System.Text.Json's derived-type attribute with a RegisterFor type. Each constructor
 * mirrors one base form: no discriminator, a string discriminator or an integer discriminator.
 * AllowMultiple lets one class or interface carry several.
 */
using System.Text.Json.Serialization;

namespace Diag.Lib;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true, Inherited = false)]
public class SdJsonDerivedTypeAttribute : JsonDerivedTypeAttribute
{
  public Type RegisterFor { get; set; }

  public SdJsonDerivedTypeAttribute(Type derivedType, Type registerFor)
    : base(derivedType)
  {
    RegisterFor = registerFor;
  }

  public SdJsonDerivedTypeAttribute(Type derivedType, string typeDiscriminator, Type registerFor)
    : base(derivedType, typeDiscriminator)
  {
    RegisterFor = registerFor;
  }

  public SdJsonDerivedTypeAttribute(Type derivedType, int typeDiscriminator, Type registerFor)
    : base(derivedType, typeDiscriminator)
  {
    RegisterFor = registerFor;
  }
}
