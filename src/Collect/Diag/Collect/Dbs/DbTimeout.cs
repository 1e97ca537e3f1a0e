/*
 * Supplies a command timeout that is computed once from a subclass's Default and then cached in
 * SavedCommandTimeout, whose storage the subclass provides.
 */
namespace Diag.Collect.Dbs
{
    public abstract class DbTimeout
    {
        abstract protected int Default { get; }
        virtual protected int ConvertCommandLine { get => 1; }
        virtual protected int SqlTimeoutIf0 { get => 0; }

        abstract protected int? SavedCommandTimeout { get; set; }

        protected int CommandTimeout
        {
            get
            {
                if (SavedCommandTimeout.HasValue) return SavedCommandTimeout.Value;

                SavedCommandTimeout = Default;
                // A Default of 0 is replaced by SqlTimeoutIf0, which is also 0 unless overridden.
                if (SavedCommandTimeout == 0) SavedCommandTimeout = SqlTimeoutIf0;

                return SavedCommandTimeout.Value;
            }
        }
    }
}
