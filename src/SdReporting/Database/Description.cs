/*
 * Attribute holding one description string; it may be applied only once per property.
 */
using System;

namespace Diag.Database
{
  [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
  public sealed class Description : Attribute
  {
    public Description(string value)
    {
      Value = value;
    }

    public string Value { get; set; }
  }
}
