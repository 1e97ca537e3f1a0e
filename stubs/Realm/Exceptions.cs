// Stand-in for the Realm package (Realms.Exceptions): the exception types callers catch.
using System;

namespace Realms.Exceptions
{
    /// <summary>
    /// Base of every error raised by the store. A plain RealmException (a file that can't be read,
    /// written or opened at the requested schema version) keeps the default HResult of every
    /// Exception, which callers treat as a file problem; the schema version one is told apart only
    /// by its message ("Provided schema version ..."). The specific errors below carry their own HResult.
    /// </summary>
    public class RealmException : Exception
    {
        public RealmException(string message) : base(message) { }

        public RealmException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>An object was added without update while another with the same primary key is stored.</summary>
    public class RealmDuplicatePrimaryKeyValueException : RealmException
    {
        public RealmDuplicatePrimaryKeyValueException(string message) : base(message) => HResult = unchecked((int)0x80131509);
    }

    /// <summary>The file was written with a different schema version and may not be changed (read-only).</summary>
    public class RealmMigrationNeededException : RealmException
    {
        public RealmMigrationNeededException(string message) : base(message) => HResult = unchecked((int)0x80131509);
    }

    /// <summary>A write outside a write transaction, or a transaction on a read-only or closed Realm.</summary>
    public class RealmInvalidTransactionException : RealmException
    {
        public RealmInvalidTransactionException(string message) : base(message) => HResult = unchecked((int)0x80131509);
    }
}

namespace Realms.Sync
{
    // The code imports this namespace (for Realm's sync types) but uses none of its types.
    internal static class SyncNamespace { }
}
