/*
 * Collects version records for the endpoint agent and its blades and queues each one as an
 * SdVersionCache. It keeps only the installed products from a fixed list. Each kept product gets
 * an installer version from the base registry key, an engine version from a DLL's file version,
 * and a content version taken from a definitions folder name. Web-gateway engine and content
 * entries are added only when either WebCached gateway product is installed. Definition folders
 * come from the registry value LUM under <base>\SharedDefs\<name>, and most sub-steps catch and
 * log their own exceptions so that one missing source does not stop the rest.
 */
using Diag.Collect.Product;
using Diag.Collect.Win.Api.Registry;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using Diag.Lib;
using Diag.Script;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Diag.Collect.Products.Win.Sea.Collect
{
    public class SeaVersions : DbWriteCmd
    {
        public override string NameSpace => new ObjectName().Namespace;

        protected override string InitialTitle => "Collecting Enterprise Agent versions";

        private const string Engine = "Engine";
        private const string Content = "Content";
        /// <summary>
        /// Candidate products for the installer, engine and content versions; InstalledBlades
        /// filters this list down to the installed ones.
        /// </summary>
        private static List<ProductName.ProductShortName> _seaAndBlades = new List<ProductName.ProductShortName>
        { ProductName.ProductShortName.AlvovioEndpointSecurity, ProductName.ProductShortName.WebCachedWss, ProductName.ProductShortName.AlvovioCore };
        /// <summary>
        /// Products that receive the web-gateway entries; this list is used as is, without an
        /// installed check.
        /// </summary>
        private static List<ProductName.ProductShortName> _seaAndWssBlade = new List<ProductName.ProductShortName>
        { ProductName.ProductShortName.AlvovioEndpointSecurity, ProductName.ProductShortName.WebCachedWss };
        /// <summary>
        /// Set at the start of each OnExecute from IsEsa and used in record names, so it must be
        /// set before any Add method runs.
        /// </summary>
        private string _productTitle;

        /// <summary>
        /// True for ESA agent and false for SEA agent.
        /// </summary>
        public bool IsEsa { get; set; }

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                _productTitle = IsEsa ? "Endpoint Security Agent" : "Alvovio Enterprise Agent";

                var installed = InstalledBlades(userData, _seaAndBlades);

                // If this value is null or empty, GetSharedDefDir returns null, so no
                // registry-based engine or content entries are added.
                var baseRegKey = userData.SdMaps.Find("Esa.RegKey.Base");

                AddInstallerVersion(userData, baseRegKey, installed);
                AddEngineVersion(userData, baseRegKey, installed);

                if (userData.DbProducts.IsInstalled(ProductName.ProductShortName.WebCachedSpe) ||
                    userData.DbProducts.IsInstalled(ProductName.ProductShortName.WebCachedWse))
                {
                    AddWebGatewayEngine(userData, baseRegKey);
                }

                // The core installer record is added with an empty version and source, without any
                // registry read.
                if (userData.DbProducts.IsInstalled(ProductName.ProductShortName.AlvovioCore))
                {
                    AddVersion(ProductName.ProductShortName.AlvovioCore, Content,
                        $@"{_productTitle} Core Installer", String.Empty, String.Empty);
                }

                AddContentVersion(userData, baseRegKey, installed);

                if (userData.DbProducts.IsInstalled(ProductName.ProductShortName.WebCachedSpe) ||
                    userData.DbProducts.IsInstalled(ProductName.ProductShortName.WebCachedWse))
                {
                    AddWebGatewayContent(userData, baseRegKey);
                }

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception e)
            {
                e.LogDatabase(this);
                return CmdResult.ErrorExceptionReported(e.Message);
            }
        }

        /// <summary> Returns a list of installed products from a list of products. </summary>
        private List<ProductName.ProductShortName> InstalledBlades(UserData userData, List<ProductName.ProductShortName> isInstalledProducts)
        {
            var list = new List<ProductName.ProductShortName>();
            foreach (var p in isInstalledProducts)
            {
                if (userData.DbProducts.IsInstalled(p))
                {
                    list.Add(p);
                }
            }
            return list;
        }

        private void AddInstallerVersion(UserData userData, string baseRegKey, List<ProductName.ProductShortName> installed)
        {
            try
            {
                using (var key = RegKey.Open(OsRedirection.Win32, baseRegKey))
                {
                    if (key == null)
                    {
                        return;
                    }

                    // A missing ProductVersion gives a null version, but a record is still added
                    // for each installed product.
                    var versionStr = key.GetValue("ProductVersion")?.ToString();

                    var name = $"{_productTitle} Installer";
                    foreach (var p in installed)
                    {
                        AddVersion(p, Engine, name, versionStr, baseRegKey);
                    }
                }
            }
            catch (Exception e)
            {
                e.LogDatabase(this);
            }
        }

        private void AddEngineVersion(UserData userData, string baseRegKey, List<ProductName.ProductShortName> installed)
        {
            foreach (var p in installed)
            {
                // Every installed product reads the same speng64.dll from the same
                // PelvetroPlatformDefs folder, so they all get the same version.
                AddEngineVersion(p, baseRegKey, "PelvetroPlatformDefs", "speng64.dll", $"{_productTitle} Platform");
            }
        }

        private void AddEngineVersion(ProductName.ProductShortName productShortName, string baseRegKey, string keyName, string filename, string name)
        {
            try
            {
                var dir = GetSharedDefDir(baseRegKey, keyName);
                if (dir == null)
                {
                    return;
                }

                var file = Path.Combine(dir, filename);
                // No record is added when the definitions folder or the DLL is missing.
                if (!File.Exists(file))
                {
                    return;
                }

                var version = FileVersionInfo.GetVersionInfo(file);
                AddVersion(productShortName, Engine, name, version.FileVersion, file);
            }
            catch (Exception e)
            {
                e.LogDatabase(this);
            }
        }

        private void AddContentVersion(UserData userData, string baseRegKey, List<ProductName.ProductShortName> installed)
        {
            foreach (var p in installed)
            {
                AddContentVersion(p, baseRegKey, "PelvetroPlatformContentDefs", $"{_productTitle} Core Content");
            }
        }

        private void AddContentVersion(ProductName.ProductShortName productShortName, string baseRegKey, string keyName, string name)
        {
            try
            {
                var dir = GetSharedDefDir(baseRegKey, keyName);
                if (dir == null)
                {
                    return;
                }

                // The version is the last segment of the LUM folder path; for example,
                // C:\Defs\1.2.3 gives 1.2.3.
                var versionStr = Path.GetFileName(dir);
                AddVersion(productShortName, Content, name, versionStr, dir);
            }
            catch (Exception e)
            {
                e.LogDatabase(this);
            }
        }

        private void AddVersion(ProductName.ProductShortName productShortName, string type, string name, string version,
            string source)
        {
            var sdVersion = new SdVersionCache(productShortName, type, name, version, source);
            Enqueue(sdVersion);
        }

        /// <summary>
        /// Opens the base key only to confirm it exists, then opens
        /// &lt;base&gt;\SharedDefs\&lt;name&gt; and returns its LUM string. It returns null when
        /// any step is missing.
        /// </summary>
        private string GetSharedDefDir(string baseRegKey, string name)
        {
            if (baseRegKey.IsNullOrEmpty())
            {
                return null;
            }

            using (var key = RegKey.Open(OsRedirection.Win32, baseRegKey))
            {
                if (key == null)
                {
                    return null;
                }

                var keyName = baseRegKey + @"\SharedDefs\" + name;
                using (var key2 = RegKey.Open(OsRedirection.Win32, keyName))
                {
                    if (key2 == null)
                    {
                        return null;
                    }

                    // ?. yields null when the LUM value is absent.
                    return key2.GetValue("LUM")?.StringValue;
                }
            }
        }

        /// <summary>
        /// Uses the same folder-name lookup as the content versions, but under WssBladeDefs and
        /// with a fixed record name.
        /// </summary>
        private void AddWebGatewayContent(UserData userData, string baseRegKey)
        {
            foreach (var p in _seaAndWssBlade)
            {
                AddContentVersion(p, baseRegKey, "WssBladeDefs", "Cloud SWG");
            }
        }

        /// <summary>
        /// Uses the same file-version lookup as the engine versions, but reads wss_blade.dll from
        /// the WssBladeDefs folder.
        /// </summary>
        private void AddWebGatewayEngine(UserData userData, string baseRegKey)
        {
            foreach (var p in _seaAndWssBlade)
            {
                AddEngineVersion(p, baseRegKey, "WssBladeDefs", "wss_blade.dll", "Cloud SWG");
            }
        }
    }
}
