/*
 * Supplies the Windows Enforce-server settings for the shared service and registry mapping, and
 * the product object that drives its option dialog. MapIdsDlpEnforceWin only fills in the abstract
 * names, files, key segment and value maps that MapIdsDlpWin.Add uses. DlpEnforceWin loads JDBC
 * settings in InitForSelect and records map IDs in InitDbEntries. In OptionUi it shows a dialog
 * seeded from the last accepted state, then stores connection validity, password and the
 * collect-files flag. The flag either updates an existing SdVar inside a Realm write or is queued
 * as a new cached variable.
 */
using Diag.Collect.Products.Shared.Dlp.Enforce;
using Diag.Collect.Products.Win.Dlp.Enforce.LogUi;
using Diag.Collect.Win.Detect;
using Diag.Database;
using Diag.Database.Models;
using Diag.Database.Models.DalreLin;
using static Diag.ProductName;
using Diag.Script;
using Realms;
using System;
using System.IO;
using Diag.Collect.Win.Api;
using Diag.Lib;

namespace Diag.Collect.Products.Win.Dlp.Enforce
{
    public class MapIdsDlpEnforceWin : MapIdsDlpWin
    {
        /// <summary>
        /// Tried in this order when detecting the service; the first name that is detected decides
        /// the directories and version.
        /// </summary>
        private static System.Collections.Generic.List<string> _serviceNames = new System.Collections.Generic.List<string>
        {
            "AlvovioDLPManagerService",
            "AlvovioDLPManager",
        };

        protected override string Source => @"MapIdsDlpEnforceWin";
        protected override string ServicesIdDir => @"DlpEnforce.Dir.Services";
        protected override string ServiceVersionIdInfo => @"DlpDetection.Info.ServiceVersion";

        public override string VerFile => "manager.ver";
        public override string ConfFile => "AlvovioDLPManager.conf";
        public override System.Collections.Generic.List<string> ServiceNames => _serviceNames;
        public override System.Collections.Generic.List<Shared.Dlp.Shared.RegValueMap> RegValueMaps => _regValueMaps;
        public override string RegKey => @"Enforce Server";

        /// <summary>
        /// Each entry pairs a value name under the Installation key with the map ID it is stored
        /// under; Add skips values that are empty or null.
        /// </summary>
        static System.Collections.Generic.List<Shared.Dlp.Shared.RegValueMap> _regValueMaps = new System.Collections.Generic.List<Shared.Dlp.Shared.RegValueMap>
        {
            new Shared.Dlp.Shared.RegValueMap("DataDirectory", "DlpEnforce.Dir.Data"),
            new Shared.Dlp.Shared.RegValueMap("EnforceServerDataDirectory", "DlpEnforce.Dir.ServerData"),
            new Shared.Dlp.Shared.RegValueMap("EnforceServerDirectory", "DlpEnforce.Dir.Server"),
            new Shared.Dlp.Shared.RegValueMap("InstallationDirectory", "DlpEnforce.Dir.Installation"),
            new Shared.Dlp.Shared.RegValueMap("JREDirectory", "DlpEnforce.Dir.Jre"),
        };
    }

    public class DlpEnforceWin : Diag.Product
    {
        /// <summary>
        /// Last state accepted in the dialog; it stays null until OptionUi is confirmed once, so
        /// the first dialog is built from the JDBC settings instead.
        /// </summary>
        DlpEnforceUiState _dlpEnforceUiState;

        public override bool HasOptionUi => true;
        public override LoadDbWriters InstalledDbWrites => new LoadDbWriters("ProdsWin", "Diag.Collect.Products.Win.Dlp.Enforce.CollectWin.xaml");

        public override LoadDbWriters InstalledReports => new LoadDbWriters("ProdsWin", "Diag.Collect.Products.Win.Dlp.Enforce.DlpEnforceReportsInstalled.xaml");

        public DlpEnforceWin(SdProduct sdProduct) : base(sdProduct)
        {
            
        }

        public override void InitForSelect(UserData userData)
        {
            // A failure while reading the properties is only logged, so selecting the product
            // still goes ahead.
            try
            {
                EnforceJdbcSettings.Current.FillFromProperties(userData);
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
            }
        }

        public override void InitDbEntries(UserData userData)
        {
            // Any exception from detection or the registry is logged and swallowed here.
            try
            {
                var mapIdsDlpEnforceWin = new MapIdsDlpEnforceWin();
                mapIdsDlpEnforceWin.Add(userData);
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
            }
        }

        public override void OptionUi(UserData userData)
        {
            var ui = new DlpEnforceUi();
            // Without a view model the dialog is never shown and no option state changes.
            if (ui.ViewModel == null)
            {
                LogFile.Current.Write("NO VIEWMODEL");
                return;
            }

            bool localOracleExists;
            // The reader is disposed straight after the lookup; only whether the database product
            // is present is kept.
            using (var dbr = userData.DbConfig.GetDbReader())
            {
                localOracleExists = SdProduct.Find(dbr, ProductShortName.OracleDb) != null;
            }

            ui.ViewModel.JdbcSettingsDotNet = EnforceJdbcSettings.Current.JdbcSettingsDotNet;
            // A clone is handed to the dialog so that cancelling leaves the stored state
            // untouched; defaults start with database use on and the connection not yet validated.
            ui.ViewModel.DlpEnforceUiState = _dlpEnforceUiState?.Clone() ?? new DlpEnforceUiState
            {
                IsUseDatabase = true,
                IsValidConnection = false,
                ConnectionStr = EnforceJdbcSettings.Current.JdbcSettingsDotNet.JdbcSettings.Url,
                Username = EnforceJdbcSettings.Current.JdbcSettingsDotNet.JdbcSettings.Username,
                IsLocalOracle = localOracleExists
            };

            // Cancel or close returns before OptionState, the stored state or the database
            // variable are touched.
            if (ui.ShowDialog() != true) return;

            OptionState = OptionStateType.Set;
            // The confirmed view-model state object itself becomes the stored state and is cloned
            // again on the next open.
            _dlpEnforceUiState = ui.ViewModel.DlpEnforceUiState;
            // The password is copied into the JDBC settings only when database use is on and the
            // connection was validated.
            if (ui.ViewModel.DlpEnforceUiState.IsUseDatabase && ui.ViewModel.DlpEnforceUiState.IsValidConnection)
            {
                EnforceJdbcSettings.Current.IsValidConnection = true;
                EnforceJdbcSettings.Current.JdbcSettingsDotNet.JdbcSettings.Password = _dlpEnforceUiState.Password;
            }

            // The flag is stored as the string "1" or "0".
            var collectOracleFiles = ui.ViewModel.DlpEnforceUiState.IsCollectOracle ? "1" : "0";
            using (var realm = userData.DbConfig.GetRealm())
            {
                var sdVar = realm.Find<SdVar>("DlpEnforce.CollectOracleFiles");
                if (sdVar != null)
                {
                    // The variable is written and queued only when its value differs from the
                    // dialog's choice.
                    if (sdVar.Value != collectOracleFiles)
                    {
                        realm.Write(() => sdVar.Value = collectOracleFiles);
                        sdVar.Freeze();
                        DbWrite.Enqueue(sdVar);
                        DbWrite.Add(userData.DbConfig, true);
                    }
                }
                else
                {
                    // With no existing variable, a new cached variable named CollectOracleFiles is
                    // created for the DlpEnforce product and queued on the config.
                    var sdVarCache = SdVarCache.Create(ProductShortName.DlpEnforce, @"CollectOracleFiles", collectOracleFiles, new ObjectName(), null);
                    userData.DbConfig.Enqueue(sdVarCache);
                    DbWrite.Add(userData.DbConfig, false);
                }
            }
        }
    }
}
