/*
 * Sealed SecureString wrapper whose read-only contents leave only through unmanaged memory blocks:
 * UTF-16, ANSI or UTF-8 JSON, plus character-array and managed-string copies. SetFrom and
 * GetCharacters walk a null-terminated UTF-16 buffer two bytes at a time.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;
using Diag.Lib;
using Diag.Ui.Lib;

namespace Seltabex.Ui.Lib {
	public sealed class SdSecureString : SdSecureStringBase {
		public SdSecureString() {}

		public SdSecureString(SecureString source, bool own = false) : base(source, own) {}

		public SdSecureString(IEnumerable<char> source) : base(source) {}

		/// <summary>
		/// Copying goes through SetFrom, so the new instance gets its own read-only SecureString.
		/// </summary>
		public SdSecureString(SdSecureString source) {
			SetFrom(source._securestring);
		}

		public SdSecureString(object control) : base(control) {}

		/// <summary>
		/// Replaces the held string with a fresh copy, read from an unmanaged UTF-16 block up to
		/// the first zero character, then locks it read-only.
		/// </summary>
		public override SdSecureStringBase SetFrom(SecureString source) {
			_securestring = new SecureString();
			using(var umb = new SecureStringMemoryBlock(source)) {
				IntPtr bob = umb;

				int   bytePosition = 0;
				char  c            = (char)Marshal.ReadInt16(bob);
				// A zero character inside the source ends the copy early, truncating the string.
				while(c != 0) {
					_securestring.AppendChar(c);
					bytePosition += 2;
					c            =  (char)Marshal.ReadInt16(bob, bytePosition);
				}
			}
			MakeReadOnly();
			return this;
		}

		public override IUnmanagedMemoryBlock GetUnicodeStrForPInvoke() {
			return new SecureStringMemoryBlock(_securestring);
		}

		public override IUnmanagedMemoryBlock GetAnsiStrForPInvoke() {
			return new SecureStringMemoryBlock(_securestring, false);
		}

		/// <summary>
		/// The intermediate Unicode block is disposed on return; only the converted UTF-8 block is
		/// handed back.
		/// </summary>
		public IUnmanagedMemoryBlock GetUTF8StrForJSON() {
			using(SecureStringMemoryBlock block = new SecureStringMemoryBlock(_securestring)) {
				return block.ConvertToUTF8JSON();
			}
		}

		/// <summary>
		/// The text ends up in an ordinary managed string; only the unmanaged block is released by
		/// the using.
		/// </summary>
		public override string GetStringInsecure() {
			using(IUnmanagedMemoryBlock umb = GetUnicodeStrForPInvoke()) {
				return Marshal.PtrToStringUni(umb.Ptr);
			}
		}

		public override char[] GetCharacters() {
			using(IUnmanagedMemoryBlock umb = GetUnicodeStrForPInvoke()) {
				// Starting at -1 makes the first read hit offset 0; for "ab" the reads at 0, 2 and
				// 4 stop at index 2, giving length 2.
				int bytePosition = -1;
				IntPtr bob = umb.Ptr;
				short  c;
				do {
					++bytePosition;
					c = Marshal.ReadInt16(bob, 2 * bytePosition);
				} while(c != 0);
				// A second pass copies the counted characters, without the terminator.
				var ca = new char[bytePosition];
				for(int i = 0; i < bytePosition; ++i) {
					ca[i] = (char)Marshal.ReadInt16(bob, 2 * i);
				}
				return ca;
			}
		}

		/// <summary>
		/// Deep copy through the copy constructor.
		/// </summary>
		public override ISecureString Clone() {
			return new SdSecureString(this);
		}
	}
}
