/*
 * Pairs a Type with a PropertyInfo passed to the constructor; both stay settable, and the Id
 * constant holds "PI".
 */
using System;
using System.Linq.Expressions;
using Realms;
using System.Reflection;

namespace Diag.Database
{
    public sealed class PiExtendedProperty
    {
        public const string Id = "PI";

        public Type Type { get; set; }

        public PropertyInfo PropertyInfo { get; set; }

        public PiExtendedProperty(Type type, PropertyInfo propertyInfo)
        {
            Type = type;

            PropertyInfo = propertyInfo;
        }
    }
}
