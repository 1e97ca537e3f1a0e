using System;
using System.Collections.Generic;
using System.IO;
using Diag.Collect.Ipc.Jdbc;
using Diag.Collect.Lib;
using Diag.Lib;

namespace Diag.Collect.Products.Shared.Dlp.Enforce
{
    /// <summary>Enforce. Obtain useful connection info for jdbc. Used to connect to Enforce management server db.</summary>
    public class EnforceJdbcSettings
    {
        /// <summary>
        /// One shared instance; FillFromProperties overwrites its settings on each call.
        /// </summary>
        public static EnforceJdbcSettings Current { get; } = new EnforceJdbcSettings();


        /// <summary>Gets or sets whether the connection is valid.</summary>
        public bool IsValidConnection { get; set; }


        /// <summary>Gets or sets the jdbc settings dot net object.</summary>
        public JdbcSettingsDotNet JdbcSettingsDotNet { get; set; }


        /// <summary>Fills the current AppSettings instance from userData.SdMaps and userData.Platform properties.</summary>
        /// <param name="userData">User data.</param>
        public void FillFromProperties(UserData userData)
        {
            // this gets details necessary to query the database of Enforce
            // required keys: SdMap.DlpEnforce.Dir.Server, SdMap.DlpEnforce.Dir.Jre, platform
            // from the SdMaps file we get the install dir (called Server during install)
            // then from two files within the installation we get the OJDBC driver and the java executable location

            var isWindows = userData.DbConfig.PlatformId.IsWindows();

            // Both map values are used in Path.Combine below, which throws if either is null.
            var server = userData.SdMaps.Find(MapIdsEnforce.Server);
            var jre = userData.SdMaps.Find(MapIdsEnforce.Jre);

            // The path is written with backslashes and converted to forward slashes when not on
            // Windows.
            var jdbcSettingsPath = Path.Combine(server, SdPath.ConvertDirectorySeparatorChar(@"Protect\config\jdbc.properties", !isWindows));

            // When the file is missing, JdbcSettingsDotNet keeps its previous value, null on a
            // fresh instance.
            if (!File.Exists(jdbcSettingsPath))
            {
                LogFile.Current.Write("Enforce jdbc file does not exist: " + jdbcSettingsPath);
                return;
            }

            try
            {
                // From here any failure is logged and swallowed, leaving JdbcSettingsDotNet
                // unchanged.
                var jdbcSettingsContents = File.ReadAllLines(jdbcSettingsPath);
                var jreFile = Path.Combine(jre, SdPath.ConvertDirectorySeparatorChar(@"bin\java", !isWindows));

                // Each value is trimmed; a missing key makes Trim throw if LookupProperty returns
                // null.
                var dbAlias  = ConfigFileParser.LookupProperty(jdbcSettingsContents, "jdbc.dbalias.oracle-thin").Trim();
                var username = ConfigFileParser.LookupProperty(jdbcSettingsContents, "jdbc.username.oracle-thin").Trim();
                var driver   = ConfigFileParser.LookupProperty(jdbcSettingsContents, "jdbc.driver.oracle-thin").Trim();
                var subproto = ConfigFileParser.LookupProperty(jdbcSettingsContents, "jdbc.subprotocol.oracle-thin").Trim();

                // May be null when no ojdbc jar is found, and is then stored as Jars.
                var driverPath = GetOjdbcPath(server, isWindows);
				
                // Example: subprotocol "oracle:thin" and alias "host:1521:sid" give
                // "jdbc:oracle:thin:host:1521:sid".
                var url = "jdbc:" + subproto + ":" + dbAlias;

                LogFile.Current.Write("username: " + username + ", driver: " + driver + ", dbAlias: " + dbAlias);
                LogFile.Current.Write("ojdbc: " + driverPath);
                LogFile.Current.Write("url: " + url);
                LogFile.Current.Write("jreFile: " + jreFile);

                // FYI these settings are arguments to the jdbc called by the extractor process, thus...
                JdbcSettingsDotNet = new JdbcSettingsDotNet
                {
                    Java = jreFile,
                    Jars = driverPath,
                    JdbcSettings = new JdbcSettings
                    {
                        Driver   = driver,
                        Url      = url,
                        Username = username
                    }
                };
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
            }
        }


        /// <summary>Gets OJDBC path full path. Checks the known paths, upon first success returns the first hit.</summary>
        /// <param name="installPath">Enforce install path.</param>
        /// <param name="isWindows">True if windows.</param>
        /// <returns>OJDBC full path or null if not found.</returns>
        private string GetOjdbcPath(string installPath, bool isWindows)
        {
            // From the Enforce team:
            // unix
            // Protect/tomcat/lib/ojdbc.jar
            // windows
            // 1.  upgrade case. Protect/lib/jar/ojdbc14.jar
            // 2.  fresh installation of 12.x  Protect/tomcat/lib/ojdbc14.jar

            var AttemptArray = new List<string>();

            // 1. Windows upgrade case
            AttemptArray.Add(@"\Protect\lib\jar");

            // 2. Windows fresh installation, unix 
            AttemptArray.Add(@"\Protect\tomcat\lib");

            // 3. Storage mode 3
            AttemptArray.Add(@"\Protect\Migrator");

            // 4
            AttemptArray.Add(@"\.install4j\user");

            // Order matters: the first existing folder holding an ojdbc*.jar wins, later ones are
            // not looked at.
            foreach (var currAttempt in AttemptArray)
            {
                // Candidates start with a separator because they are appended straight to
                // installPath with no Path.Combine.
                var path = isWindows ? currAttempt : SdPath.ConvertDirectorySeparatorChar(currAttempt);
                path = $"{installPath}{path}";

                if (Directory.Exists(path))
                {
                    var w = Directory.GetFiles(path, "ojdbc*.jar");

                    // Returns the first match as returned by GetFiles; an existing folder with no
                    // jar moves on to the next candidate.
                    for (var i = 0; i < w.Length; i++)
                    {
                        return w[i];
                    }
                }
            }

            return null;
        }


        /// <summary>Create a fake jdbc info if something went wrong in the algorithm.
        ///          This allows the runtime to succeed and to fail without exceptions.</summary>
        /// <returns>JdbSettingsDotNet staticly created.</returns>
        private JdbcSettingsDotNet CreateFake()
        {
            // Placeholder values let callers proceed without exceptions when real settings could
            // not be read.
            return new JdbcSettingsDotNet
            {
                Java = string.Empty,
                Jars = string.Empty,
                JdbcSettings = new JdbcSettings
                {
                    Driver   = string.Empty,
                    Url      = @"description=(address=(host=DLPORACLE)(protocol=tcp)(port=1521))(connect_data=(service_name=protect))",
                    Username = "protect"
                }
            };
        }
    }
}
