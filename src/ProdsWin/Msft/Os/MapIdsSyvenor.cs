/*
 * Records the machine-wide paths of the Alvovio data, shared and program folders as directory map
 * entries, each under a fixed id. Add calls AddDir for the common application data, common files
 * and program files locations, adding the X86 variants only on a 64-bit platform, and AddDir
 * enqueues an entry only when the folder exists.
 */
using System;

using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Products.Win.Msft.Os
{
    internal class MapIdsSyvenor : ForInitProductSdMaps
    {
        /// <summary>
        /// Map ids under which the folder paths are stored; being internal, they are visible to the
        /// rest of the assembly.
        /// </summary>
        internal const string SyvenorDirAppData = "Syvenor.Dir.AppData";
        internal const string SyvenorDirAppDataShared = "Syvenor.Dir.AppDataShared";
        internal const string SyvenorDirCommonFiles = "Syvenor.Dir.CommonFiles";
        internal const string SyvenorDirCommonFilesX86 = "Syvenor.Dir.CommonFilesX86";
        internal const string SyvenorDirProgramFiles = "Syvenor.Dir.ProgramFiles";
        internal const string SyvenorDirProgramFilesX86 = "Syvenor.Dir.ProgramFilesX86";

        internal override void Add(UserData userData)
        {
            IDbConfig dbConfig = userData.DbConfig;
            AddDir(dbConfig, SyvenorDirAppData, Environment.SpecialFolder.CommonApplicationData, "Alvovio");
            AddDir(dbConfig, SyvenorDirAppDataShared, Environment.SpecialFolder.CommonApplicationData, "Alvovio Shared");
            AddDir(dbConfig, SyvenorDirCommonFiles, Environment.SpecialFolder.CommonProgramFiles, "Alvovio Shared");
            AddDir(dbConfig, SyvenorDirProgramFiles, Environment.SpecialFolder.ProgramFiles, "Alvovio");

            // The X86 folder paths are added only when the platform id reports 64-bit.
            if (userData.DbConfig.PlatformId.IsWin64())
            {
                AddDir(dbConfig, SyvenorDirCommonFilesX86, Environment.SpecialFolder.CommonProgramFilesX86, "Alvovio Shared");
                AddDir(dbConfig, SyvenorDirProgramFilesX86, Environment.SpecialFolder.ProgramFilesX86, "Alvovio");
            }
        }

        private void AddDir(IDbConfig dbConfig, string id, Environment.SpecialFolder specialFolder, string syvenorDir)
        {
            try
            {
                // For example, if ProgramFiles resolves to C:\Program Files, dir becomes
                // C:\Program Files\Alvovio.
                string dir = System.IO.Path.Combine(Environment.GetFolderPath(specialFolder), syvenorDir);
                if (!System.IO.Directory.Exists(dir)) return;

                dbConfig.Enqueue(new SdMapCache(id, dir, "ProdsWin.MapIdsSyvenor"));
            }
            catch (Exception exception)
            {
                // Each folder is handled in its own try, so a failure on one is logged and the
                // others are still added.
                LogFile.Current.Write(exception);
            }
        }
    }
}
