using System;
using System.Collections.Generic;
using System.IO;
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Products.Shared.Syvenor.Defs
{
    /// <summary>Processes product defs used to initialize the product agent modules.</summary>
    public class ProductDefs : DbWriteCmd
    {
        /// <summary>Namespace of this command.</summary>
        public override string NameSpace => new ObjectName().Namespace;


        /// <summary>Display title.</summary>
        protected override string InitialTitle => "Collecting Definitions for " + ProductTitle;


        /// <summary>No overlap</summary>
        public override Unique Unique => Unique.NoOverlap;


        /// <summary>Product title.</summary>
        public string ProductTitle { get; set; }

        /// <summary>Defs for processing. Typical example: DLP.</summary>
        public List<string> Defs { get; set; } = new List<string>();

        /// <summary>Defs Lowered</summary>
        protected List<string> DefsLowered { get; private set; } = new List<string>();

        /// <summary>Product definition directory, relative to sdmap.dat. E.g. @"System.Catalog.Product.Dlp.Defs.Dir".</summary>
        public string Dir { get; set; }

        /// <summary>This value is used unless overridden by MaxDefsAlloweds.</summary>
        public int DefaultMaxDefsAllowed { get; set; } = 1;

        /// <summary>Optional overrides to the default number of max defs allowed. One item per product instance. By default is ignored in favor of the DefaultMaxDefsAllowed value.</summary>
        public List<MaxDefsAllowed> MaxDefsAlloweds { get; set; } = new List<MaxDefsAllowed>();


        /// <summary>Add use-defined defs to the source collection. These entries are applied before the work base list that comes from files system.</summary>
        /// <param name="userData">User data.</param>
        protected virtual void AddDefs(UserData userData)
        {
            // does nothing in the base class, but derived types can use this for a customization
        }

        /// <summary>Execute the script command using the database.</summary>
        /// <param name="userData">User data..</param>
        /// <param name="message">The display message, optional.</param>
        /// <returns>A CmdResult with the details of execution and output.</returns>
        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            // Cancellation is caught before the general handler so it is reported as Canceled
            // rather than logged as an error.
            try
            {
                // Must run before any directory is enumerated, because IsValidDefDir filters on
                // DefsLowered.
                SetLoweredDefs();

                // path should be treated same as "EndPointProtect.Dir.DefsLocal" with the exception that this dir has sub-dirs
                var path = FromSdMap.GetMappedPath(Dir);

                // A missing mapped directory is not an error; ParseDefDirs simply returns and the
                // command still reports Ok.
                ParseDefDirs(userData, message, path);

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception ex)
            {
                // Any other failure is written to the database log and turned into an error
                // result, so no exception leaves OnExecute.
                ex.LogDatabase(this, new ObjectName(), LogType.Error);
                return CmdResult.ErrorExceptionReported(ex.Message);
            }
        }


        /// <summary>Set DefsLowered.</summary>
        private void SetLoweredDefs()
        {
            // With no Defs the previous DefsLowered is kept, which starts as an empty list, so no
            // product dir passes the filter.
            if (Defs == null || Defs.Count == 0)
            {
                return;
            }

            // Rebuilt on each run so Defs changed between executions do not accumulate stale
            // names.
            DefsLowered = new List<string>();

            foreach (var def in Defs)
            {
                // Lowered once here so IsValidDefDir can compare case-insensitively with a plain
                // Contains.
                DefsLowered.Add(def.ToLower());
            }
        }


        /// <summary>A derived class can do more than just directory listings. So this is a generic listing of definition directories. The additional listing is used like dir listing but for non-dir based definitions.</summary>
        /// <returns></returns>
        protected virtual List<DefProduct> GetSource2()
        {
            // Empty by default, so only the usage table feeds DefDir.Parse unless a derived class
            // overrides this.
            return new List<DefProduct>();
        }


        /// <summary>Parse all the definition directories for each product type. Create a usage file for each product instance that
        /// stores and tracks the serial number.</summary>
        /// <param name="userData">User data.</param>
        /// <param name="message">Script message (optional).</param>
        /// <param name="dir">Definition directory, e.g. .../Defs.Dir.</param>
        private void ParseDefDirs(UserData userData, Message message, string dir)
        {
            // Built once per run and shared by every def dir parsed below.
            var catalogSection = new CatalogSectionUsed(userData.DbConfig.PlatformId);

            if (!Directory.Exists(dir))
            {
                return;
            }

            foreach (var productDefDir in Directory.EnumerateDirectories(dir))
            {
                // Only product folders named in Defs are processed, matched case-insensitively.
                if (!IsValidDefDir(productDefDir))
                {
                    continue;
                }

                // These are only condensed entries, to track the max definitions allowed.
                // i.e. the entries used in this usage file are used by multiple DefDir objects to avoid duplication.
                var defInfoUsage = new DefinfoUsage(productDefDir, this, DefaultMaxDefsAllowed,MaxDefsAlloweds).Parse();

                // Iterate the directories in a def dir - i.e. each child. e.g. .../Defs.Dir/LiveUpdate/Scan
                foreach (var defDirName in Directory.EnumerateDirectories(productDefDir))
                {
                    // A failure in one child dir is logged and skipped so the remaining dirs are
                    // still collected.
                    try
                    {
                        var defDirName2 = Path.GetFileName(defDirName);

                        // each child dir should be in the usage table, else this is an error or something to ignore
                        var defInfo = defInfoUsage.FindDirName(defDirName2);

                        // Child dirs absent from the usage table are ignored without logging.
                        if (defInfo != null)
                        {
                            ParseDefDir(userData, message, defDirName, defInfo, defInfoUsage, catalogSection);
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.LogDatabase(this, new ObjectName(), LogType.Error);
                    }
                }
            }
        }


        /// <summary>Is the product defs dir a valid directory for enumeration.</summary>
        /// <param name="productDefDir">Product definition directory - in Defs.Dir or Defs.Plus.Dir - e.g. .../DatabaseSecurity/ </param>
        private bool IsValidDefDir(string productDefDir)
        {
            // A null DefsLowered means no filter: every product folder is accepted.
            if (DefsLowered == null)
            {
                return true;
            }

            // Only the last path segment is compared, e.g. ".../DatabaseSecurity" gives
            // "databasesecurity".
            var lowered = Path.GetFileName(productDefDir).ToLower();

            return DefsLowered.Contains(lowered);
        }


        /// <summary>Parse a single definition directory, e.g. Defs.Dir/RapidRelease/Full</summary>
        /// <param name="userData">User data.</param>
        /// <param name="message">Script monitor (optional).</param>
        /// <param name="dir">Definition directory, e.g. .../RapidRelease/Full</param>
        /// <param name="defInfo">Definition info note, e.g. Definition  type is RapidRelease, Full</param>
        /// <param name="defInfoUsage">Definition info usage, describes each definition type.</param>
        /// <param name="catalogSection">Defs Section: used to find ini entries to process</param>
        private void ParseDefDir(UserData userData, Message message, string dir, DefInfo defInfo, DefinfoUsage defInfoUsage, CatalogSectionUsed catalogSection)
        {
            // Platform decides path separators and layout when DefDir resolves files.
            var isWindows = userData.DbConfig.PlatformId.IsWindows();
          
            // platform-based e.g. .../Full/ScanSig/SESA10_64/v005/... _or_ .../Insight2/ScanSig/Isolated-SESAx86/v026/...
            var additionalInis = catalogSection.GetDefSection(defInfo.Type);
          
            // use defInfo.Type to look up entries in the Catalog Section collection.
            var defDir = new DefDir(dir, ProductShortName, defInfo, additionalInis, isWindows, defInfoUsage.MaxDefsAllowed);

            // defs from dir in the usage table
            var source1 = defInfoUsage.Usages.FindAll(p => p.DefName == defDir.DefName && p.ProductDirName == defDir.DirName);

            // "defs" added by some other means
            var source2 = GetSource2().FindAll(p => p.DefName == defDir.DefName && p.ProductDirName == defDir.DirName);

            // these two sources are combined to determine how defs are put into Collect
            defDir.Parse(source1, source2, userData.DbConfig.PlatformId);

            // what is the start serial number?
            var status = new DefStatus(defDir, defInfoUsage);
            // Check must run before Write, which takes the computed status as input.
            status.Check();

            // write the single def dir that contains all the def versions
            defDir.Write(this, defInfoUsage, status, userData);
        }
    }
}
