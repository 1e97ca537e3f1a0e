/*
 * Builds the agent's SepAgentConfig, stores it and returns a copy. Write first reads the
 * installed-feature Cc values and records the features. It then creates a config holding the
 * version and a client type derived from the database system's platform id. Next it fills the
 * management flags and location from the registry, and adds the config to the realm in a single
 * write transaction. Feature records go both to the realm and to
 * EpAgentConfig.Current.SepAgentFeatures. Any exception in Write is logged and makes it return
 * null.
 */
using System;
using System.Collections.Generic;
using Diag.Collect.Win.Api.Registry;
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib;
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Cc;
using Diag.Database;
using Diag.Database.Models.Sep;
using static Diag.Database.Models.Sep.SepAgentConfig.Enums;
using Diag.Collect.Products.Win.Sep.Agent;
using Diag.Database.Models.Win;
using Diag.Lib;


namespace Diag.Collect.Products.Win.Sep.Agent.Config
{
    public class WriteConfig
    {
        private UserData _userDb;

        public WriteConfig(UserData userData)
        {
            _userDb = userData;
        }

        public SepAgentConfig Write(string version)
        {
            try
            {
                var ccValue = SepLib.GetCcValues("SEP\\InstalledFeatures");
                // When the Cc read reports an error, no feature records are written at all, but
                // the config is still created and stored.
                if (!ccValue.IsError)
                    CreateInstallSettings(ccValue);

                SepAgentConfig config = Create(version);
                UpdateSepAgentConfig(config);

                using var realm = _userDb.DbConfig.GetRealm();
                using var tran = realm.BeginWrite();
                // Inserted with update: false, so this is a plain add and not an upsert.
                realm.Add(config, update: false);
                tran.Commit();

                // Returns config.Clone() instead of the instance that was just added to the realm.
                return config.Clone();
            }
            catch (Exception ex)
            {
                LogFile.Current.Write($"{ex}");
                return null;
            }
        }

        /// <summary>
        /// Win64 is checked first and wins outright; a WinArm64 platform without it falls back to a
        /// registry probe to tell a 64-bit client from a 32-bit one.
        /// </summary>
        internal static ClientType GetClientType(SdOs.PlatformId platformId)
        {
            if (platformId.HasFlag(SdOs.PlatformId.Win64))
                return ClientType.X64;

            ClientType clientType = ClientType.X86;
            if (platformId.HasFlag(SdOs.PlatformId.WinArm64))
                clientType = GetClientFor64Bit();

            // A platform with neither flag is reported as X86.
            return clientType;
        }

        SepAgentConfig Create(string version)
        {
            // The platform id comes from the user database's DbConfig, cast to IDatabaseSystem.
            ClientType clientType = GetClientType(((IDatabaseSystem)_userDb.DbConfig).PlatformId);

            return new SepAgentConfig
            {
                Version = version,
                Client = clientType.ToString()
            };
        }

        static ClientType GetClientFor64Bit()
        {
            // The AV key being present in the native view means a 64-bit client; if it is missing,
            // the client is treated as 32-bit on a 64-bit OS.
            bool isKeyPresent = RegKeyStatic.IsKeyPresent($@"HKEY_LOCAL_MACHINE\SOFTWARE\Alvovio\Alvovio Endpoint Protection\AV", OsRedirection.Native);
            if (!isKeyPresent)
                return ClientType.X86On64;

            return ClientType.X64;
        }

        void CreateInstallSettings(CcValuesDto ccValuesDto)
        {
            List<Feature> features = Feature.Features;
            foreach (CcValueDto s in ccValuesDto.CcValues)
            {
                // Each Cc value name is parsed as a feature IdType and matched against the list; a
                // match is marked installed.
                SepAgentFeature.Enums.IdType id = Diag.Lib.SdConvert.GetEnum<SepAgentFeature.Enums.IdType>(s.Name);
                Feature feature = features.Find(p => p.Id == id);

                if (feature == null)
                {
                    // A name with no matching feature is added as a new Feature built from the
                    // name, and continue skips setting IsInstalled on it.
                    features.Add(new Feature(s.Name));
                    continue;
                }

                feature.IsInstalled = true;
            }

            // Every feature in the list, installed or not, is written in one transaction.
            using (var realm = _userDb.DbConfig.GetRealm())
            using (var tran = realm.BeginWrite())
            {
                foreach (var feature in features)
                {
                    var feat = feature.CreateSepAgentFeature();
                    realm.Add(feat, update: false);
                }
                tran.Commit();
            }

            // Calls CreateSepAgentFeature a second time, so the in-memory config gets separate
            // objects from the ones added to the realm.
            foreach (var feature in features)
                EpAgentConfig.Current.SepAgentFeatures.Add(feature.CreateSepAgentFeature());
        }

        void UpdateSepAgentConfig(SepAgentConfig config)
        {
            try
            {
                OsRedirection redirection;
                // A 32-bit client on a 64-bit OS keeps its keys under the WOW6432Node software root.
                string hkeySoftware = SepLib.GetHkeySoftware(config.ClientType.HasFlag(ClientType.X86On64));
                using (var key = RegKey.Open(Database.Models.Win.OsRedirection.Native, $@"{hkeySoftware}Alvovio\Alvovio Endpoint Protection"))
                {
                    // Each early return here and below leaves the flags that come later at their
                    // defaults, while the config is still stored by Write.
                    if (key == null)
                        return;

                    config.IsCloudManaged = IsTrue(key, "CloudManaged");
                    config.IsDarkNetwork = IsTrue(key, "DarkNetwork");
                    config.IsReducedSize = IsTrue(key, "ReducedSize");
                }

                // Only an X64 client reads the SMC keys through Native; every other client type
                // uses Bits64.
                redirection = config.ClientType == ClientType.X64 ? Database.Models.Win.OsRedirection.Native : Database.Models.Win.OsRedirection.Bits64;
                using (var key = RegKey.Open(redirection, $@"{hkeySoftware}Alvovio\Alvovio Endpoint Protection\SMC"))
                {
                    if (key == null)
                        return;
                    config.IsCloudEnrolled = IsTrue(key, "CloudEnrolled");
                    // Location stays null when CurLocation is absent.
                    config.Location = key.GetValue("CurLocation")?.StringValue;
                }

                using (var key = RegKey.Open(redirection, $@"{hkeySoftware}Alvovio\Alvovio Endpoint Protection\SMC\SYLINK\SyLink"))
                {
                    if (key == null)
                        return;
                    config.IsSepmManaged = IsTrue(key, "IsManaged");
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and sent to telemetry but not rethrown, so Write stores the
                // config with whatever flags were set before the error.
                LogFile.Current.Write(ex, null, false);
                ex.SendTelemetry(new ObjectName().ToString(), string.Empty);
            }
        }

        bool IsTrue(RegKey key, string valueName)
        {
            var value = key.GetValue(valueName);
            if (value == null)
                return false;
            // Only a Dword of exactly 1 counts as true; a missing value or any other number, such
            // as 2, gives false.
            return value.DwordValue == 1;
        }
    }
}
