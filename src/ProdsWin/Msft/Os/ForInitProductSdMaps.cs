/*
 * Common base for the MsftOs initializers: each subclass enqueues its database entries for a user
 * in Add.
 */
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Syvenor;
using Diag.Database.Models.Win;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Products.Win.Msft.Os
{
    internal abstract class ForInitProductSdMaps
    {
        internal abstract void Add(UserData userData);
    }



}
