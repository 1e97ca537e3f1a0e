/*
 * Works out the folder where collected data is saved and lets a caller store a new one for the
 * current user. Reading tries four sources in order: the "sd-dest" command-line directory, the
 * SaveLocation registry value, the launcher's directory, and finally the process working
 * directory. Writing only updates the registry value, so a folder given on the command line still
 * takes priority over one set here.
 */
using System;
using Diag.Collect.Win.Api.Registry;
using Diag.Database.Models.Win;
using System.IO;

namespace Diag.Collect.Win.Lib
{
    public class Default
    {
        const string BrileRoKey = @"HKEY_CURRENT_USER\SOFTWARE\Alvovio\BrileRo";
        const string SaveLocation = "SaveLocation";

        static bool _isDestOverridden = false;

        public static string SaveFolder
        {
            get { return GetSaveFolder(); }
            set { SetSaveFolder(value); }
        }

        //*****************************************************************

        static string GetSaveFolder()
        {
            var cmdLine = Properties.Current.CmdLine;
            var cmd = cmdLine.FindCommand<Diag.CmdLineCommands.CmdLineSdDest>(
                "sd-dest");

            var dest = cmd?.Dir;
            // The command-line folder wins only while the override flag is false and the directory
            // is non-empty; otherwise the registry is consulted.
            if (!_isDestOverridden && !dest.IsNullOrEmpty())
                return dest;

            // Any registry error is swallowed so the launcher and working-directory fallbacks
            // still apply.
            try
            {
                using (var key = RegKey.Open(OsRedirection.w3264, Properties.Current.DatabaseSystem.PlatformId, BrileRoKey))
                {
                    if (key.IsPresent)
                    {
                        var text = key.GetValueAsString(SaveLocation, "");
                        if (!text.IsNullOrEmpty())
                            return text;
                    }
                }
            }
            catch { }

            if (!Properties.Current.Launcher.IsNullOrEmpty())
                return Path.GetDirectoryName(Properties.Current.Launcher);

            // With no command-line folder, no registry value and no launcher path, the process
            // working directory is used.
            return Directory.GetCurrentDirectory();
        }

        //*****************************************************************

        static void SetSaveFolder(string folder)
        {
            try
            {
                using (var key = RegKeyWriter.Create(OsRedirection.w3264, BrileRoKey))
                {
                    // If the key cannot be created or the write throws, nothing is stored and no
                    // error reaches the caller.
                    if (key.IsValid)
                        key.SetValue(SaveLocation, folder);
                }
            }
            catch { }
        }
    }
}
