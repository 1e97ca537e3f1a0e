/*
 * Defines the Windows OS product: it names the XAML resources for its collection and reports and,
 * at initialization, runs five initializers that enqueue the Windows folder, Alvovio folder and
 * environment variable entries.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Diag.Database.Models.DalreLin;

using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Products.Win.Msft.Os
{
    public class MsftOs : Diag.Product
    {
        public override LoadDbWriters InstalledDbWrites => new LoadDbWriters("ProdsWin", "Diag.Collect.Products.Win.Msft.Os.Collection.xaml");
        public override LoadDbWriters InstalledReports => new LoadDbWriters("ProdsWin", "Diag.Collect.Products.Win.Msft.Os.ReportsInstalled.xaml");

        public MsftOs(SdProduct sdProduct) : base(sdProduct)
        {
        }

        public override void InitDbEntries(UserData userData)
        {
            try
            {
                // Only the Machine environment entry inserts the grid view; the User and Process
                // entries share it.
                List<ForInitProductSdMaps> forInitProductsSdMaps = new List<ForInitProductSdMaps>
                {
                    new WinFolder(),
                    new MapIdsSyvenor(),
                    new DosEnvironment(System.EnvironmentVariableTarget.Machine, true),
                    new DosEnvironment(System.EnvironmentVariableTarget.User, false),
                    new DosEnvironment(System.EnvironmentVariableTarget.Process, false),
                };

                // All initializers run concurrently against the same userData, so entries reach
                // DbConfig in no fixed order; an exception escaping any of them surfaces as an
                // AggregateException caught below.
                Parallel.ForEach(forInitProductsSdMaps, (map) => { map.Add(userData); });
            }
            catch (Exception exception)
            {
                LogFile.Current.Write(exception);
            }

        }
    }
}
