/*
 * Wraps a Realm transaction behind ITransaction and passes commit, rollback and dispose straight
 * to it.
 */
using Realms;
using System;

namespace Diag.Database
{
    public sealed class TransactionRealm : ITransaction, IDisposable
    {
        readonly Realms.Transaction _transaction;

        public TransactionRealm(Realms.Transaction realmTransaction)
        {
            _transaction = realmTransaction;
        }

        public void Dispose()
        {
            // The null check lets a wrapper built around no transaction still be disposed.
            _transaction?.Dispose();
        }

        public void Commit()
        {
            _transaction.Commit();
        }

        public void Rollback()
        {
            _transaction.Rollback();
        }

    }
}
