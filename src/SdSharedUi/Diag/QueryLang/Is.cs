using System;
using System.Data;

namespace Diag.QueryLang
{
    /// <summary>
    /// Matches rows whose column equals the one filter value. A new AddFilter replaces the value.
    /// </summary>
    public class Is : Query
    {
        protected object Filter;

        public Is()
        {
        }

        public Is(string name, Type type) : base(name, type)
        {
        }

        public override string CommandTitle => "Is";

        public override Query Create(string name, Type type) => new Is(name, type);

        public override bool Matches(DataRow row) => IsEqual(row, Filter);

        public override void AddFilter(object filter) => Filter = filter;

        public override void ClearFilter() => Filter = null;

        public override void UpdateTitle() => Title = QueryTitle.Create(this, Filter?.ToString());
    }

    /// <summary>
    /// Matches rows whose column differs from the filter value.
    /// </summary>
    public class IsNot : Is
    {
        public IsNot()
        {
        }

        public IsNot(string name, Type type) : base(name, type)
        {
        }

        public override string CommandTitle => "Is Not";

        public override Query Create(string name, Type type) => new IsNot(name, type);

        public override bool Matches(DataRow row) => !IsEqual(row, Filter);
    }
}
