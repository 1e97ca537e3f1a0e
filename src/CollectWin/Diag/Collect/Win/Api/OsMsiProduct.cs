/*
 * Gathers installed-product data from the registry and queues records of products, patches and
 * features for writing. OnExecute first walks the subkeys of Installer\UserData. In each it reads
 * Products, and for each product its InstallProperties, Patches and Features, checking feature
 * components against the sibling Components key. If that pass succeeds, it reads the Uninstall
 * key, and on 64-bit platforms also its WOW6432Node copy, for entries whose names do not start
 * with a brace. Feature values are Darwin descriptors, which pack component ids in a base-85 text
 * form; the decode helpers turn these back into GUID text so installed components can be counted.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Collections.Generic;
using Diag.Collect.Win.Api.Registry;
using Diag.Script;
using Diag.Lib;
using Microsoft.Win32;
using Diag.Database.Models.Win;
using Diag.Database;

namespace Diag.Collect.Win.Api
{
    // Derived from https://stackoverflow.com/questions/253339/how-to-list-msi-installed-applications-with-c-sharp
    public class OsMsiProduct : DbWriteCmd
    {
        public override string NameSpace => new ObjectName().Namespace;
        protected override string InitialTitle => "Collecting MSI Product Information";

        /// <summary>
        /// Each stage runs only when the one before it returned Ok, so a missing UserData key or a
        /// failed Uninstall scan stops the later stages. The result of the last stage that ran is
        /// returned.
        /// </summary>
        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            CmdResult result = CollectMsi(message);

            if (result.Status == Status.Ok)
            {
                result = CollectNonMsi(message, @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall");
            }

            // On 64-bit Windows, WOW6432Node holds the uninstall entries of 32-bit applications,
            // so it is scanned only for those platforms.
            if (result.Status == Status.Ok && userData.DbConfig.PlatformId.IsWin64())
            {
                result = CollectNonMsi(message, @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall");
            }

            return result;
        }

        /// <summary>
        /// Subkeys whose names start with '{' are skipped, and each remaining subkey's name serves
        /// as its id. Entries without a DisplayName are dropped. Returns Error when the key cannot
        /// be opened and Canceled on cancellation.
        /// </summary>
        private CmdResult CollectNonMsi(Message message, string keyStr)
        {
            try
            {
                using (var regKey = new RegKey(OsRedirection.x64, keyStr).Open())
                {
                    if (!regKey.IsValid) { return CmdResult.Error();}

                    foreach (var subKey in regKey.GetSubKeys())
                    {
                        message.CheckCancellation();
                        if (!subKey.KeyName.StartsWith("{"))
                        {
                            var msiGuid = new MsiGuid(subKey.KeyName, subKey.KeyName);

                            var product = CreateWinMsiProduct(msiGuid, subKey);
                            if (!product.Name.IsNullOrEmpty())
                            {
                                Enqueue(product, message);
                            }

                            subKey.Dispose();
                        }
                    }
                }

                return CmdResult.Ok();
            }
            catch (OperationCanceledException) { return CmdResult.Canceled();}
            catch (Exception ex) { ex.LogDatabase(this, new ObjectName()); return CmdResult.ErrorExceptionReported(ex.Message);}                        
        }

        /// <summary>
        /// A Canceled status from Collect ends the scan at once. An Error status has already been
        /// logged inside Collect, so the loop moves on to the next subkey.
        /// </summary>
        private CmdResult CollectMsi(Message msg)
        {
            try
            {
                using (var userData = new RegKey(OsRedirection.x64, @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UserData").Open())
                {
                    if (!userData.IsValid) { return CmdResult.Error(); }

                    foreach (var subKey in userData.GetSubKeys())
                    {
                        msg.CheckCancellation();
                        var result = Collect(subKey, msg);
                        // Each subkey is disposed as soon as its products are read, before the
                        // next one is opened.
                        subKey.Dispose();
                        if (result == Status.Canceled) { return CmdResult.Canceled(); }
                    }
                }

                return CmdResult.Ok();
            }
            catch (OperationCanceledException) { return CmdResult.Canceled();}
            catch (Exception ex) { ex.LogDatabase(this, new ObjectName()); return CmdResult.ErrorExceptionReported(ex.Message);}
        }

        /// <summary>
        /// Needs both Products and Components; when either is missing, the subkey adds nothing and
        /// Ok is returned. The status returned is the one from the last product's patch and feature
        /// pass. Any exception there other than cancellation is logged here and gives Error, and
        /// the remaining products of this subkey are then skipped.
        /// </summary>
        private Status Collect(RegKey subKey, Message message)
        {
            try
            {
                Status result = Status.Ok;
                using (var components = subKey.OpenSubKey("Components", false))
                using (var products = subKey.OpenSubKey("Products", false))
                {
                    if (products.IsValid && components.IsValid)
                    {
                        foreach (var product in products.GetSubKeys())
                        {
                            message.CheckCancellation();
                            var productId = new MsiGuid(product.KeyName);
                            CollectProduct(productId, product, components);
                            result = CollectPatchesAndFeatures(productId, product, components, message);
                            product.Dispose();
                        }
                    }
                }

                return result;
            }
            catch (OperationCanceledException) { return Status.Canceled;}
            catch (Exception ex) { ex.LogDatabase(this, new ObjectName()); return Status.Error; }
       }

        /// <summary>
        /// Products without an InstallProperties key are skipped. ArgumentException is swallowed
        /// without logging and other exceptions are logged, so neither one stops the caller's loop.
        /// </summary>
        private void CollectProduct(MsiGuid productGuid, RegKey product, RegKey components)
        {
            try
            {
                using (var regKey = product.OpenSubKey("InstallProperties", false))
                {
                    if(!regKey.IsValid) { return;}
                    
                    var msiProduct = CreateWinMsiProduct(productGuid, regKey);
                    Enqueue(msiProduct);
                }
            }
            catch (System.ArgumentException) { }
            catch (Exception ex) { ex.LogDatabase(this, new ObjectName()); }
        }

        /// <summary>
        /// Any value that is missing becomes an empty string, so later checks such as the Name test
        /// in CollectNonMsi see "" rather than null.
        /// </summary>
        private WinMsiProductCache CreateWinMsiProduct(MsiGuid productGuid, RegKey regKey)
        {  
            return new WinMsiProductCache()
            {
                Guid = productGuid.ToString(),
                Name = regKey.GetValueAsString("DisplayName", ""),
                Version = regKey.GetValueAsString("DisplayVersion", ""),
                InstallDate = regKey.GetValueAsString("InstallDate", ""),
                InstallLocation = regKey.GetValueAsString("InstallLocation", ""),
                InstallSource = regKey.GetValueAsString("InstallSource", ""),
                LocalPackage = regKey.GetValueAsString("LocalPackage", ""),
                ModifyPath = regKey.GetValueAsString("ModifyPath", ""),
                Publisher = regKey.GetValueAsString("Publisher", ""),
                UninstallString = regKey.GetValueAsString("UninstallString", ""),
            };
        }

        /// <summary>
        /// Only cancellation is caught here; any other exception goes up to Collect, which logs it
        /// and returns Error.
        /// </summary>
        private Status CollectPatchesAndFeatures(MsiGuid productGuid, RegKey product, RegKey components, Message message)
        {
            try
            {
                using (var patches = product.OpenSubKey("Patches", false))
                {
                    if (patches.IsValid) 
                    {
                        foreach (var patch in patches.GetSubKeys())
                        {
                            message.CheckCancellation();
                            var msiPatch = new WinMsiProductPatchCache()
                            {
                                ProductGuid = productGuid.ToString(),
                                PatchGuid = new MsiGuid(patch.KeyName).ToString(),
                                Name = patch.GetValueAsString("DisplayName", ""),
                                Installed = patch.GetValueAsString("Installed", ""),
                            };

                            Enqueue(msiPatch);

                            patch.Dispose();
                        }
                    }
                }

                // Each value under Features is one feature: the value's name is the feature name
                // and its data is the Darwin descriptor.
                using (var features = product.OpenSubKey("Features", false))
                {
                    if (features.IsValid)
                    {
                        foreach (var feature in features.GetValues(RegistryValueOptions.None))
                        {
                            message.CheckCancellation();
                            var msiFeature = CreateWinMsiProductFeature(productGuid, feature, components);
                            
                            Enqueue(msiFeature);
                        }
                    }
                }

                return Status.Ok;
            }
            catch (OperationCanceledException) { return Status.Canceled; }
        }

        private Database.Models.Win.WinMsiProductFeatureCache CreateWinMsiProductFeature(MsiGuid productGuid, RegValue value, RegKey components)
        {
            var msiFeature = new Diag.Database.Models.Win.WinMsiProductFeatureCache()
                {
                    ProductGuid = productGuid.ToString(),
                    Name = value.Name,
                };

            // Starting count handed to SetInstallState, which counts the found components from
            // this value.
            int n_installed_components = 0;

            // The result is null when the descriptor length is not a multiple of 20, and
            // SetInstallState then leaves both install-state fields unset.
            var component_guids = ParseDarwinDescriptor(value.ToString(), out string parentName);
            msiFeature.ParentName = parentName;
            SetInstallState(value, components, component_guids, n_installed_components, msiFeature);

            return msiFeature;
        }

        /// <summary>
        /// Counts the listed components that open as subkeys of Components, using each id's short
        /// form as the key name. Example: 3 ids with 2 found gives PartiallyInstalled and 2; 3 of 3
        /// gives Installed and 1; none found gives NotInstalled and 0; an empty list gives
        /// Indeterminate and 3.
        /// </summary>
        private static void SetInstallState(RegValue value, RegKey components, List<MsiGuid> component_guids, int n_installed_components, Database.Models.Win.WinMsiProductFeatureCache msiFeature)
        {
            StringBuilder temp = new StringBuilder();
            if (component_guids != null)
            {
                foreach (var component_guid in component_guids)
                {
                    temp.AppendLine(component_guid.ToString());

                    try
                    {
                        // A Win32Exception while opening one component is ignored, and that
                        // component counts as not installed.
                        using (var component = components.OpenSubKey(component_guid.m_short_form, false))
                        {
                            if (component != null && component.IsValid) n_installed_components++;
                        }
                    }
                    catch (Win32Exception) { }
                }
                if (component_guids.Count == 0) { msiFeature.InstallState = MsiFeatureInstallState.Indeterminate.ToString(); msiFeature.InstallStateI = 3; }
                else if (n_installed_components == 0) { msiFeature.InstallState = MsiFeatureInstallState.NotInstalled.ToString(); msiFeature.InstallStateI = 0; }
                else if (n_installed_components == component_guids.Count) { msiFeature.InstallState = MsiFeatureInstallState.Installed.ToString(); msiFeature.InstallStateI = 1;}
                else
                {
                    StringBuilder temp2 = new StringBuilder("MsiFeatureInstallState.PartiallyInstalled");
                    temp2.AppendLine();
                    temp2.AppendLine($"Regkey: {components.ToString()}, RegValue: {value.StringValue}, n_installed_components: {n_installed_components}, component_guids.Count: {component_guids.Count}, guids: {temp.ToString()}");
                    msiFeature.InstallState = MsiFeatureInstallState.PartiallyInstalled.ToString(); msiFeature.InstallStateI = 2;
                }
            }
        }

        /// <summary>
        /// Splits off the parent feature name after the STX character, then cuts the rest into
        /// 20-character pieces that each decode to one GUID. Example: 40 characters, then '\x02',
        /// then "Main" gives the parent "Main" and up to two ids. A piece that throws during
        /// decoding or parsing is dropped, so the list can be shorter than the number of pieces.
        /// </summary>
        List<MsiGuid> ParseDarwinDescriptor(string darwin_descriptor, out string parentFeatureName)
        {
            parentFeatureName = String.Empty;

            int ich_parent = darwin_descriptor.IndexOf('\x0002'); // STX, parent separator
            if (ich_parent >= 0)
            {
                parentFeatureName = darwin_descriptor.Substring(ich_parent + 1);
                darwin_descriptor = darwin_descriptor.Substring(0, ich_parent);
            }
            // An empty descriptor passes this check and yields an empty list, which
            // SetInstallState reports as Indeterminate.
            if (darwin_descriptor.Length % 20 != 0) { return null; }

            var result = new List<MsiGuid>();
            for (int ich = 0; ich < darwin_descriptor.Length; ich += 20)
            {
                string component_short = darwin_descriptor.Substring(ich, 20);
                try
                {
                    var guid = new MsiGuid(DecodeBase85(component_short));
                    result.Add(guid);
                }
                catch (System.ArgumentException) { }
                catch (Win32Exception) { }
            }
            return result;
        }


        /// <summary>
        /// Decodes four 5-character groups into four 32-bit values and lays them out in GUID text
        /// order. The first value is written whole as 8 hex digits, and the second is split into
        /// its low and then its high 16 bits. The last two are written byte by byte, least
        /// significant byte first. Example: a data2 of 0x22221111 gives the middle groups
        /// 1111-2222.
        /// </summary>
        string DecodeBase85(string darwin)
        {
            uint data1 = DecodeBase85Int(darwin.Substring(00, 5));
            uint data2 = DecodeBase85Int(darwin.Substring(05, 5));
            uint data4a = DecodeBase85Int(darwin.Substring(10, 5));
            uint data4b = DecodeBase85Int(darwin.Substring(15, 5));

            return "{" + String.Format("{0:X8}-", data1) +
                         String.Format("{0:X4}-", data2 & 0xFFFF) +
                         String.Format("{0:X4}-", data2 >> 16 & 0xFFFF) +
                         String.Format("{0:X2}", data4a >> 0 & 0xFF) +
                         String.Format("{0:X2}-", data4a >> 8 & 0xFF) +
                         String.Format("{0:X2}", data4a >> 16 & 0xFF) +
                         String.Format("{0:X2}", data4a >> 24 & 0xFF) +
                         String.Format("{0:X2}", data4b >> 0 & 0xFF) +
                         String.Format("{0:X2}", data4b >> 8 & 0xFF) +
                         String.Format("{0:X2}", data4b >> 16 & 0xFF) +
                         String.Format("{0:X2}", data4b >> 24 & 0xFF) + "}";
        }

        /// <summary>
        /// The first character is the least significant digit: "$!!!!" gives 1 and "!$!!!" gives
        /// 85.
        /// </summary>
        uint DecodeBase85Int(string text)
        {
            UInt32 value = DecodeBase85Char(text[0]) + DecodeBase85Char(text[1]) * 85u + DecodeBase85Char(text[2]) * 85u * 85u +
                           DecodeBase85Char(text[3]) * 85u * 85u * 85u + DecodeBase85Char(text[4]) * 85u * 85u * 85u * 85u;

            return value;
        }

        /// <summary>
        /// Maps a character to a digit value. Each test that finds c above a skipped character
        /// lowers it by one to close that gap, and the tests run from the highest character down.
        /// Subtracting '!' then makes '!' zero. Example: '$' drops to '#', then to '"', and gives
        /// 1.
        /// </summary>
        uint DecodeBase85Char(char c)
        {
            if (c > '|') { c--; }
            if (c > '\\') { c--; }
            if (c > '>') { c--; }
            if (c > '<') { c--; }
            if (c > ';') { c--; }
            if (c > ':') { c--; }
            if (c > '/') { c--; }
            if (c > '#') { c--; }
            if (c > '"') { c--; }
            c -= '!';
            return c;
        }
    }
}
