/*
 * Wraps a DataSource; ToString gives an empty string without one, else the source's value fetched
 * with a null file.
 */
using System;

namespace Diag.Document
{
    using Portable.Xaml.Markup;

    [Serializable]
    [ContentProperty("Source")]
    public class Value
    {
        public DataSource Source { get; set; }

        public override string ToString()
        {
            return Source == null ? string.Empty : Source.GetValue(null).ToString();
        }
    }
}
