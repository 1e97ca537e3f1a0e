/*
 * A disposable transaction that callers finish with either Commit or Rollback.
 */
using System;

namespace Diag.Database
{
    public interface ITransaction : IDisposable
    {
        void Commit();

        void Rollback();
    }
}
