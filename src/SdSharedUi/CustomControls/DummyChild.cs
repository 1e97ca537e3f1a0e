/*
 * Placeholder node put into a parent's Items so the tree shows the parent as expandable; both
 * fills are no-ops, and its details are a RegExpTreeDetail built with null.
 */
using Diag.Database;

namespace Diag.Ui.CustomControls
{
    public class DummyChild : ExpTreeItem
    {
        public override string Path => string.Empty;

        public override ExpTreeItem FillChildItems(IDbReader dbReader, UserData userData)
        {
            return this;
        }

        public override ExpTreeItem FillTopLevel(IDbReader dbReader, UserData userData)
        {
            return this;
        }

        public override ExpTreeDetail CreateDetails(UserData userData)
        {
            return new RegExpTreeDetail(userData, null);
        }
    }
}
