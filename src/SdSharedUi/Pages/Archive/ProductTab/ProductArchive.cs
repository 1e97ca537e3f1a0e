/*
 * Models an archive page's products: a ProductArchive groups ProductExtracts under one product
 * short name, and each ProductExtract maps SdMap ids to output folder names.
 * ProductExtract.ExtractFiles opens one database reader and works through each folder mapping in
 * turn. For each it resolves the map root from userData.SdMaps and selects the SdArchive rows
 * whose Path starts with that root, ignoring case. It unpacks each archive through
 * userData.ArchiveReader into folder, then FolderName, then the archive's path below the root. A
 * failing archive is logged and skipped, so the returned count holds only archives whose read
 * returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Ui.Dialogs;
using Realms;
using Diag.Ui.Lib;

namespace Diag.Ui.Pages.Archive.ProductTab
{
    public class ProductArchive : ReactiveObject
    {
        /// <summary>
        /// Not [Reactive], unlike the properties below, so setting it raises no change
        /// notification.
        /// </summary>
        public ProductName.ProductShortName ProductShortName { get; set; }
        [Reactive] public string Title { get; set; }
        [Reactive] public List<ProductExtract> ProductExtracts { get; set; }
        [Reactive] public bool IsSelected { get; set; }

        public ProductArchive() { }
        public ProductArchive(ProductName.ProductShortName productShortName)
        {
            this.ProductShortName = productShortName;
        }

    }

    public class ProductExtract : ReactiveObject
    {
        [Reactive] public string Title { get; set; }
        public List<ProductExtractFolder> ProductExtractFolders { get; set; }
        public ProductExtract(string title, List<ProductExtractFolder> productExtractFolders)
        {
            this.Title = title;
            this.ProductExtractFolders = productExtractFolders;
        }


        /// <summary>
        /// Extracts the archives registered in the database below each folder's map root,
        /// keeping their relative path under the product folder.
        /// Returns the number of extracted archives.
        /// </summary>
        public int ExtractFiles(UserData userData, string folder)
        {
            int count = 0;
            try
            {
                // One reader serves all folder mappings and is disposed when the loop ends or
                // throws.
                using(var db = userData.DbFile.GetDbReader())
                {
                    foreach(var pef in ProductExtractFolders)
                    {
                        // Resolve SdMap root for this product
                        string mapRoot = userData.SdMaps.Find(pef.SdMapId);
                        LogFile.Current.Write("ExtractFiles from path: " + mapRoot);
                        // With no map root the search path is empty, so every archive in the
                        // database matches and its full path, less its root, becomes the relative part.
                        string searchPath = mapRoot ?? "";

                        // Query archive entries whose path is under this product root
                        var archives = db.All<SdArchive>()
                            .Where(p => p.Path.StartsWith(searchPath, StringComparison.OrdinalIgnoreCase));

                        foreach(var sdArchive in archives)
                        {
                            // Compute destination path: folder + product-folder + relative path
                            string relative = sdArchive.Path.Substring(searchPath.Length);
                            // On Windows a remainder such as "\A\x" (Path "C:\Maps\A\x", root
                            // "C:\Maps") counts as rooted, so its root "\" is cut to give "A\x".
                            // Without this, Path.Combine would drop FolderName and folder and
                            // return "\A\x".
                            if(Path.IsPathRooted(relative))
                                relative = relative.Substring(Path.GetPathRoot(relative).Length);
                            string destDir = Path.Combine(pef.FolderName, relative);
                            // E.g. folder "D:\Out", FolderName "Prod" and relative "A\x" give
                            // "D:\Out\Prod\A\x", so each archive gets its own directory named
                            // after its path.
                            string targetPath = Path.Combine(folder, destDir);

                            // A failing archive is logged with its source and target and the loop
                            // goes on; count rises only after Read returns.
                            try
                            {
                                if(!Directory.Exists(targetPath))
                                    Directory.CreateDirectory(targetPath);

                                userData.ArchiveReader.Read(sdArchive.ArchivePath, targetPath);
                                count++;
                            }
                            catch(Exception e)
                            {
                                LogFile.Current.Write(e, $"Extracting: {sdArchive.ArchivePath}, to: {targetPath}");
                            }
                        }
                    }
                }
            }
            catch(System.Exception e)
            {
                // A failure outside the per-archive try, such as opening the reader or running the
                // query, skips the remaining folders; the count reached so far is still returned.
                LogFile.Current.Write(e);
            }
            return count;
        }
    }


    public class ProductExtractFolder
    {
        public string SdMapId { get; set; }
        public string FolderName { get; set; }

        public ProductExtractFolder(string sdMapId, string folderName)
        {
            this.SdMapId = sdMapId;
            this.FolderName = folderName;
        }
    }
}
