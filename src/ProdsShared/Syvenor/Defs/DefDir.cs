/*
 * Collects everything known about one definition folder and turns it into cache records for the
 * database. The constructor derives names and an Id from the path, and Parse must run before
 * Write. Parse merges product usages from two sources into DefProducts, reads the folder's grd and
 * catalog files, and then builds one record per file in the folder in DefFiles. Write enqueues the
 * folder record, the status record from DefStatus, each file record and each product record onto
 * ProductDefs. GrdFile and CatalogFile are parsed before the folder is enumerated because each
 * file record looks itself up in both.
 */
using System;
using System.Collections.Generic;
using Diag.Database;
using Diag.Database.Models;
using Diag.Database.Models.Syvenor;
using Diag.Lib;
using static Diag.ProductName;
using static Diag.SdOs;
using Directory = System.IO.Directory;
using File = System.IO.File;
using Path = System.IO.Path;

namespace Diag.Collect.Products.Shared.Syvenor.Defs
{
    internal class DefDir
    {
        public string Dir { get; }
        public string DirName { get; }
        public string DefName { get; }
        public string Id { get; }
        public int MaxDefsAllowed { get; set; }
        public ProductShortName ProductShortName { get; }
        public DefInfo DefInfo { get; }
        public string Usage2Type { get; set; }
        public string Usage2 { get; set; }
        public List<string> Sections { get; }
        public bool IsWindows { get; }

        /// <summary>
        /// Keyed by the file name, which ToOsFileName lowercases on Windows, so two files whose
        /// names differ only in case would make Dictionary.Add throw there.
        /// </summary>
        public Dictionary<string, SyvenorDefFileCache> DefFiles { get; } = new Dictionary<string, SyvenorDefFileCache>();
        public GrdFile GrdFile { get; } = new GrdFile();
        public CatalogFile CatalogFile { get; } = new CatalogFile();
        public List<SyvenorDefProductCache> DefProducts { get; } = new List<SyvenorDefProductCache>();

        public DefDir(string dir, ProductShortName productShortName, DefInfo defInfo, List<string> sections, bool isWindows, int maxDefsAllowed)
        {
            Dir = dir;
            // For a dir of "/defs/Engine/build1", DirName becomes "build1" and DefName becomes the
            // parent folder name "Engine".
            DirName = Path.GetFileName(dir);
            DefName = Path.GetFileName(Path.GetDirectoryName(dir));
            ProductShortName = productShortName;
            MaxDefsAllowed = maxDefsAllowed;
            // With those values and a short name of Prod, the Id is "Prod.Engine.build1". Product,
            // file and status records all carry this Id so they can be joined back to this folder.
            Id = string.Format("{0}.{1}.{2}", ProductShortName, DefName, DirName); 
            DefInfo = defInfo;
            Sections = sections;
            IsWindows = isWindows;
        }

        /// <summary>
        /// Source1 must be merged before source2, because second-source entries are compared
        /// against rows already created from the first. Returns this so the call can be chained
        /// after the constructor.
        /// </summary>
        internal DefDir Parse(List<DefProduct> source1, List<DefProduct> source2, PlatformId platformId)
        {
            ParseDefProducts(source1, true, platformId);
            ParseDefProducts(source2, false, platformId);

            // Only the first second-source entry sets the folder-level Usage2 values. The
            // per-product second-source details are kept on each DefProducts row.
            if (source2?.Count > 0)
            {
                Usage2Type = source2[0].Source;
                Usage2 = source2[0].SourceLocation;
            }

            // The grd and catalog must be loaded before EnumDir, since every file record reads
            // IsInGrd, IsInCat and the grd hashes from them.
            GrdFile.Parse(Dir, IsWindows);
            CatalogFile.Parse(Dir, IsWindows);
            EnumDir(platformId);

            return this;
        }

        /// <summary>
        /// Builds the folder record from this folder, the parsed definfo/usage paths and the
        /// platform. A path Id is computed for every file, but an archive Id is set only for files
        /// found to exist.
        /// </summary>
        internal void Write(ProductDefs productDefs, DefinfoUsage defInfoUsage, DefStatus defStatus, UserData userData)
        {
            SyvenorDefCache syvenorDef = new SyvenorDefCache
            {
                Id = Id,
                ProductShortNameStr = ProductShortName.ToString(),
                DefName = DefName,
                DirName = DirName,
                DefType = DefInfo.Type,

                CatalogDat = CatalogFile.File,
                CatalogDatId = CatalogFile.File.Sha256OsId(userData.DbConfig.PlatformId),

                DefDir = Dir,
                DefDirId = Dir.Sha256OsId(userData.DbConfig.PlatformId),

                DefInfo = defInfoUsage.DefInfoDatFile,
                DefInfoId = defInfoUsage.DefInfoDatFile.Sha256OsId(userData.DbConfig.PlatformId),

                Grd = GrdFile.File,
                GrdId = GrdFile.File.Sha256OsId(userData.DbConfig.PlatformId),

                UsageDat = defInfoUsage.UsageDatFile,
                UsageDatId = defInfoUsage.UsageDatFile.Sha256OsId(userData.DbConfig.PlatformId),

                Usage2Type = Usage2Type,
                Usage2 = Usage2,
                Usage2Id = Usage2.Sha256OsId(userData.DbConfig.PlatformId),
            };

            if (defInfoUsage.IsDefInfoDatPresent)
            {
                syvenorDef.DefInfoArchiveId = ArchiveFile.CreateSdArchiveId(syvenorDef.DefInfo, userData.DbConfig.PlatformId);
            }

            if (defInfoUsage.IsUsageDatPresent)
            {
                syvenorDef.UsageDatArchiveId = ArchiveFile.CreateSdArchiveId(syvenorDef.UsageDat, userData.DbConfig.PlatformId);
            }

            if (GrdFile.FileExists)
            {
                syvenorDef.GrdArchiveId = ArchiveFile.CreateSdArchiveId(GrdFile.File, userData.DbConfig.PlatformId);
            }

            if (CatalogFile.FileExists)
            {
                syvenorDef.CatalogDatArchiveId = ArchiveFile.CreateSdArchiveId(CatalogFile.File, userData.DbConfig.PlatformId);
            }

            // Records are enqueued in this order: the folder, its status, its files, then its
            // products.
            productDefs.Enqueue(syvenorDef);
            productDefs.Enqueue(defStatus.SyvenorDefStatus);

            foreach (KeyValuePair<string, SyvenorDefFileCache> syvenorFile in DefFiles)
            {
                productDefs.Enqueue(syvenorFile.Value);
            }

            foreach (SyvenorDefProductCache syvenorDefProduct in DefProducts)
            {
                productDefs.Enqueue(syvenorDefProduct);
            }
        }

        /// <summary>
        /// Merges one usage source into DefProducts by product name. For example, if source1 gave
        /// product P in this folder and source2 gives the same P, dir and def name, the single row
        /// gains the second-source fields and is flagged equal. If they differ, a separate
        /// second-source row is added instead.
        /// </summary>
        private void ParseDefProducts(List<DefProduct> source, bool isSource1, PlatformId platformId)
        {
            foreach (DefProduct defProduct in source)
            {
                // The lookup is by exact product name across rows from both sources, so rows added
                // earlier in the same call also count.
                List<SyvenorDefProductCache> match = DefProducts.FindAll(p => p.Product == defProduct.ProductName);
                
                if (match.Count == 0)
                {
                    //This Product does not exist yet, so we just add it.
                    AddToDefProducts(defProduct, isSource1, platformId);
                    continue;
                }

                // With exactly one existing row, a first-source entry is still added as its own
                // row. Only a second-source entry can be merged.
                if (match.Count == 1)
                {
                    //There is only 1 other product. Is it relative to Usage1 or Usage2. 
                    if (isSource1)
                    {
                        //This is from Usage1
                        AddToDefProducts(defProduct, true, platformId);
                    }
                    else
                    {
                        //This is from Usage2
                        SyvenorDefProductCache syvenorDefProduct = match[0];
                        // The existing row was built by AddToDefProducts, so its Dir and DefName
                        // are this folder's. The comparison therefore asks whether the usage
                        // points at this very folder.
                        if (defProduct.IsTheSame(syvenorDefProduct))
                        {
                            //Same as Usage1. So we add the Usage2 stuff from the Usage2 to the Usage1.
                            syvenorDefProduct.Usage2Type = defProduct.Source;
                            syvenorDefProduct.Usage2Location = defProduct.SourceLocation;
                            // DefStatus.IsMatchedUsages reports every product row that never
                            // receives this flag.
                            syvenorDefProduct.IsUsage1AndUsage2Equal = true;
                        }
                        else
                        {
                            AddToDefProducts(defProduct, false, platformId);
                        }
                    }

                    continue;
                }

                //Product exists more then a once, so we just add this one.
                AddToDefProducts(defProduct, isSource1, platformId);
            }
        }

        /// <summary>
        /// Creates one product row for this folder. The source and location go into the Usage1 or
        /// Usage2 fields depending on which source it came from. IsDirExists is always set to true
        /// here, and IsCurDefs holds only when the definfo type is exactly "CurDefs".
        /// </summary>
        private void AddToDefProducts(DefProduct defProduct, bool isSource1, PlatformId platformId)
        {
            SyvenorDefProductCache defProductCache = new SyvenorDefProductCache
            {
                SyvenorDefId = Id,
                DefName = DefName,
                DefType = DefInfo.Type,
                ProductShortNameStr = ProductShortName.ToString(),
                Dir = Dir,
                DirId = Dir.Sha256OsId(platformId),
                IsDirExists = true,
                IsCurDefs = DefInfo.Type == "CurDefs",
                Product = defProduct.ProductName,
            };
            if (isSource1)
            {
                defProductCache.Usage1Type = defProduct.Source;
                defProductCache.Usage1Location = defProduct.SourceLocation;
            }
            else
            {
                defProductCache.Usage2Type = defProduct.Source;
                defProductCache.Usage2Location = defProduct.SourceLocation;
            }

            DefProducts.Add(defProductCache);
        }

        /// <summary>
        /// Directory.EnumerateFiles with no pattern lists only the files directly in Dir, not those
        /// in subfolders.
        /// </summary>
        private void EnumDir(PlatformId platformId)
        {
            foreach (string file in Directory.EnumerateFiles(Dir))
            {
                SyvenorDefFileCache def = CreateSyvenorDefFileForDirFile(file, platformId);
                DefFiles.Add(def.Filename, def);
            }
        }

        private SyvenorDefFileCache CreateSyvenorDefFileForDirFile(string file, PlatformId platformId)
        {
            // Lowercasing on Windows keeps the names in step with GrdFile, which lowercases its
            // keys the same way, so IsInGrid and GetGrd can find them.
            string filename = ToOsFileName(Path.GetFileName(file));
            SyvenorDefFileCache syvenorDef =  new SyvenorDefFileCache
            {
                SyvenorDefId = Id,
                DefName = DirName,
                DefType = DefInfo.Type,
                ProductShortNameStr = ProductShortName.ToString(),
                Filename = filename,
                FileId = file.Sha256OsId(platformId),
                IsExecutable = IsExecutableByExtension(file),
                IsInDir = true,
                IsInCat = CatalogFile.IsInCat(filename),
                IsInGrd = GrdFile.IsInGrid(filename),
            };

            // Only files listed in the grd get grd hashes and a computed hash. Other files keep a
            // FileHashStatus that is never set here.
            if (syvenorDef.IsInGrd)
            {
                AddGrdInfo(syvenorDef);
                AddFileHash(syvenorDef, file);
            }

            // A catalog-listed file becomes required when any of the configured Sections appears
            // among its catalog sections. For example, Sections {"Core"} and catalog sections
            // {"Opt","Core"} gives IsRequired true and CatSections "Opt,Core".
            if (syvenorDef.IsInCat)
            {
                List<string> catSections = CatalogFile.GetSectionsIn(filename);
                syvenorDef.CatSections = catSections.ToDelimitedList(",");
                foreach (string section in Sections)
                {
                    if (catSections.Contains(section))
                    {
                        syvenorDef.IsRequired = true;
                        break;
                    }
                }
            }

            return syvenorDef;
        }

        /// <summary>
        /// SHA-256 is used when the grd gives a SHA256 value, otherwise SHA-1 is compared against
        /// the grd SHA1. Any exception during hashing is stored in the record and logged, rather
        /// than stopping the folder scan.
        /// </summary>
        private void AddFileHash(SyvenorDefFileCache syvenorDef, string file)
        {
            try
            {
                if (syvenorDef.GrdSha256.IsNullOrEmpty())
                {
                    syvenorDef.FileHashType = "Sha1";
                    using (System.Security.Cryptography.SHA1Managed shaM = new System.Security.Cryptography.SHA1Managed())
                    {
                        // If the grd section had neither value, the expected hash is null, so the
                        // result is NotEqual.
                        HashFile(syvenorDef, file, shaM, syvenorDef.GrdSha1);
                    }
                }
                else
                {
                    syvenorDef.FileHashType = "Sha256";
                    using (System.Security.Cryptography.SHA256Managed shaM = new System.Security.Cryptography.SHA256Managed())
                    {
                        HashFile(syvenorDef, file, shaM, syvenorDef.GrdSha256);
                    }
                }
            }
            catch (Exception ex)
            {
                syvenorDef.FileHashStatus = SyvenorDefFile.Enums.ShaStatus.ExceptionDuringHashing.ToString();
                syvenorDef.FileHash = "Exception: " + ex.Message;
                LogFile.Current.Write(ex);
            }
        }

        /// <summary>
        /// The digest is written as lowercase hex, two characters per byte (0x0A becomes "0a"). It
        /// is compared to the grd value with exact string equality, so the grd text must match that
        /// form to count as Equal.
        /// </summary>
        private void HashFile(SyvenorDefFileCache syvenorDef, string file, System.Security.Cryptography.HashAlgorithm hashAlgorithm, string grdSha)
        {
            // FileShare.ReadWrite lets the file be read even while another process holds it open
            // for writing.
            using( var fileStream = new System.IO.FileStream(file, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite) )
            using (var bufferedStream = new System.IO.BufferedStream(fileStream))
            {
                byte[] hash = hashAlgorithm.ComputeHash(bufferedStream);
                var sb = new System.Text.StringBuilder(2 * hash.Length);
                foreach (byte b in hash)
                {
                    sb.AppendFormat("{0:x2}", b);
                }
                syvenorDef.FileHash = sb.ToString();
            }
            syvenorDef.FileHashStatus = syvenorDef.FileHash == grdSha ? SyvenorDefFile.Enums.ShaStatus.Equal.ToString() : SyvenorDefFile.Enums.ShaStatus.NotEqual.ToString();
        }

        private void AddGrdInfo(SyvenorDefFileCache syvenorDef)
        {
            Grd grd = GrdFile.GetGrd(syvenorDef.Filename);
            // A name missing from the grd leaves both expected hashes null.
            if (grd == null) { return; }
            syvenorDef.GrdSha1 = grd.Sha1;
            syvenorDef.GrdSha256 = grd.Sha256;
        }

        private string ToOsFileName(string filename)
        {
            if (!IsWindows)
            {
                return filename;
            }

            return filename.ToLowerInvariant();
        }

        /// <summary>
        /// The extension check ignores case, so "Tool.DLL" counts as executable. Files without an
        /// extension give false.
        /// </summary>
        private bool IsExecutableByExtension(string file)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if (ext == ".exe" || ext == ".dll")
            {
                return true;
            }

            return false;
        }
    }
}
