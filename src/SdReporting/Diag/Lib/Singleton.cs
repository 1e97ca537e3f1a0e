using System;

namespace Diag.Lib
{
    /// <summary>
    /// One shared instance of T, created on first use of Current.
    /// </summary>
    public abstract class Singleton<T> where T : Singleton<T>, new()
    {
        private static readonly Lazy<T> _Current = new Lazy<T>(() => new T());

        public static T Current => _Current.Value;
    }
}
