/*
 * Holds one SQL Server instance's fields as plain settable properties, and Create copies them into
 * a new MsftSqlInstance.
 */
using Realms;

namespace Diag.Database.Models.Msft
{
    public sealed class MsftSqlInstanceCache : IRealmObjectCache
    {
        /// <summary>INSTANCE_NAME</summary>
        public string Name { get; set; }
        /// <summary>EDITION</summary>
        public string Edition { get; set; }
        /// <summary>EDITIONTYPE</summary>
        public string EditionType { get; set; }
        /// <summary>ID, currentversion(uninstallkey), Display Name(Uninstall), PATH(server), NAME(server), INSTALLSQLDATADIR(server\instanceid), SQLPROGRAMDIR(server), PRODUCTCODE(installer,uninstalkey)</summary>
        public string ProductName { get; set; }
        /// <summary>ProductName - e.g. MSSQLSERVER</summary>
        public string SecondaryName { get; set; }
        /// <summary>VERSION - Dotted Decimal</summary>
        public string Version { get; set; }

        /// <summary>
        /// Builds a new object on each call and adds it to no realm; fields are copied one by one,
        /// so a property added to either class is dropped unless it is also set here.
        /// </summary>
        public RealmObject Create() => new MsftSqlInstance { Name = Name, Edition = Edition, EditionType = EditionType, ProductName = ProductName, SecondaryName = SecondaryName, Version = Version };
    }
   
}
