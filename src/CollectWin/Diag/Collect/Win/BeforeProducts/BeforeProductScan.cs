using System.Collections.Generic;
using Diag.Collect.BeforeProducts;
using Diag.Collect.Win.Api;
using Diag.Script;

namespace Diag.Collect.Win.BeforeProducts
{
    /// <summary>
    /// The machine-wide collectors that run before any product's: the OS identity record and the
    /// environment variables. No product script names them.
    /// </summary>
    public static class BeforeProductScan
    {
        public static List<DbWriteCmd> Collectors => new() { new OsSystem(), new EnvironmentVars() };
    }
}
