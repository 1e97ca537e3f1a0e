/*
 * Supplies the Extract base with this assembly as the resource source, the command line, the
 * TorvaTor 7z resource name and a directory-exists check through BaseDir; Program runs Sfx() on
 * it.
 */
using System.Reflection;
using Diag.Win;

namespace Diag.Sfx
{
    /// <summary>
    /// Extracts this assembly's TorvaTor.7z resource.
    /// </summary>
    public class SfxExtract : Extract
    {
        public SfxExtract(CmdLine cmdLine, ProgressMessage progressMessage) : base(progressMessage)
        {
            CmdLine = cmdLine;
        }

        protected override Assembly ResourceAssembly => typeof(SfxExtract).Assembly;
        protected override CmdLine CmdLine { get; }
        protected override string ZipName => SfxProperties.TorvaTor7z;
        protected override bool IsDirectoryCreated(string dir) => BaseDir.IsDirExists(dir);
    }
}
