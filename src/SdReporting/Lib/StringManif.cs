/*
 * Declares disposable contracts for guarded text and native memory blocks; the text can be read
 * back as a managed string or handed out as ANSI or Unicode native buffers for interop.
 */
using System;
using System.Collections.Generic;

namespace Diag.Lib
{
  #region ISecureString

  public interface ISecureString : IDisposable
  {
    string GetStringInsecure();
    IUnmanagedMemoryBlock GetAnsiStrForPInvoke();
    IUnmanagedMemoryBlock GetUnicodeStrForPInvoke();
    ISecureString Clone();
    ISecureString SetFrom(IEnumerable<char> source);
  }
  #endregion

  #region IUnmanagedMemoryBlock
  public interface IUnmanagedMemoryBlock : IDisposable
  {
    int Length
    {
      get;
    }
    IntPtr Ptr
    {
      get;
    }
    IntPtr PtrAt(int offset);
  }
  #endregion
}
