using System;

namespace PropertyChanged
{
    /// <summary>
    /// We can ignore database properties
    /// </summary>
    internal sealed class DoNotNotifyAttribute : Attribute
    {
    }
}
