// Missing piece: the base of SdSecureString. It holds the SecureString and fills it from the sources
// SdSecureString's constructors take; reading it back is left to the subclass.
using System;
using System.Collections.Generic;
using System.Security;
using System.Windows.Controls;
using Diag.Lib;

namespace Seltabex.Ui.Lib
{
    public abstract class SdSecureStringBase : ISecureString
    {
        protected SecureString _securestring = new SecureString();

        protected SdSecureStringBase() { }

        /// <summary>
        /// With own set the given SecureString is kept (and disposed with this object); otherwise it
        /// is copied.
        /// </summary>
        protected SdSecureStringBase(SecureString source, bool own = false)
        {
            if (own)
                _securestring = source;
            else
                SetFrom(source);
        }

        protected SdSecureStringBase(IEnumerable<char> source)
        {
            SetFrom(source);
        }

        /// <summary>
        /// Takes the password of a PasswordBox, or a SecureString given as object.
        /// </summary>
        protected SdSecureStringBase(object control)
        {
            switch (control)
            {
                case PasswordBox passwordBox:
                    SetFrom(passwordBox.SecurePassword);
                    break;
                case SecureString secureString:
                    SetFrom(secureString);
                    break;
                default:
                    throw new ArgumentException("No secure text in " + control?.GetType().Name, nameof(control));
            }
        }

        public abstract SdSecureStringBase SetFrom(SecureString source);

        public ISecureString SetFrom(IEnumerable<char> source)
        {
            _securestring?.Dispose();
            _securestring = new SecureString();
            if (source != null)
            {
                foreach (var c in source)
                    _securestring.AppendChar(c);
            }
            MakeReadOnly();
            return this;
        }

        protected void MakeReadOnly()
        {
            _securestring.MakeReadOnly();
        }

        public abstract IUnmanagedMemoryBlock GetUnicodeStrForPInvoke();

        public abstract IUnmanagedMemoryBlock GetAnsiStrForPInvoke();

        public abstract string GetStringInsecure();

        public abstract char[] GetCharacters();

        public abstract ISecureString Clone();

        public void Dispose()
        {
            _securestring?.Dispose();
            _securestring = null;
        }
    }
}
