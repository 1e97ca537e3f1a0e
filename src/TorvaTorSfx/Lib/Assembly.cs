/*
 * Resolves assembly paths and loads them through the runtime, letting an optional hook inspect
 * each resolved path first. LoadFile and LoadFrom share one sequence: NormalizeExtension turns the
 * name into an existing path where it can, Current?.Verify sees that path, and then the runtime
 * loads it. ExecutionDir is computed once from the location of the assembly holding
 * VerifiedAssembly and is shared by every caller. DllVerifyException carries the details of a
 * failed check and formats them for display.
 */
using System;
using System.IO;
using System.Reflection;

namespace Diag.Lib
{
    /// <summary>
    /// Loads assemblies, by default from the directory of the executing code.
    /// Each file is passed to <see cref="Verify"/> of the current instance, if one is set, before it is loaded.
    /// </summary>
    public abstract class VerifiedAssembly
    {
        private static readonly object _lock = new object();
        private static string _executionDir;
        private static bool _isExecutionDirValid;
        public static Assembly LoadFileInExeDir(string filename) => LoadFile(Path.Combine(ExecutionDir, filename));
        public static Assembly LoadFromExeDir(string filename) => LoadFrom(Path.Combine(ExecutionDir, filename));

        public static Assembly LoadFile(string path)
        {
            // Normalizing first means the check sees exactly the path the runtime will load.
            path = NormalizeExtension(path);
            Current?.Verify(path);
            return Assembly.LoadFile(path);
        }

        public static Assembly LoadFrom(string path)
        {
            path = NormalizeExtension(path);
            Current?.Verify(path);
            return Assembly.LoadFrom(path);
        }

        private static string NormalizeExtension(string path)
        {
            try
            {
                // A name with no slash or backslash is taken relative to ExecutionDir, not the
                // working directory.
                if (!path.Contains("/") && !path.Contains("\\"))
                {
                    path = Path.Combine(ExecutionDir, path);
                }

                if (File.Exists(path))
                {
                    return path;
                }

                // Suffixes are tried only when the exact path is missing, .dll before .exe, so
                // "Foo" with both Foo.dll and Foo.exe present resolves to Foo.dll.
                var tempPath = $"{path}.dll";
                if (File.Exists(tempPath))
                {
                    return tempPath;
                }

                tempPath = $"{path}.exe";
                if (File.Exists(tempPath))
                {
                    return tempPath;
                }
            }
            catch
            {
            }

            // Reached when nothing matched or a step threw; the path is returned as far as it was
            // built, and the load call then reports the failure.
            return path;
        }

        /// <summary>
        /// One static instance governs every load, and while it is null no check runs.
        /// </summary>
        protected static VerifiedAssembly Current { get; set; }

        protected virtual void Verify(string path) { }

        public static string ExecutionDir
        {
            get
            {
                if (_isExecutionDirValid)
                {
                    return _executionDir;
                }

                // The second check inside the lock stops two first callers from both computing the
                // directory.
                lock (_lock)
                {
                    if (_isExecutionDirValid)
                    {
                        return _executionDir;
                    }

                    _executionDir = Path.GetDirectoryName(typeof(VerifiedAssembly).Assembly.Location);
                    _isExecutionDirValid = true;
                }

                return _executionDir;
            }
        }
    }

    class DllVerifyException : Exception
    {
        /// <summary>
        /// Gets or sets the name of the module that could not be verified
        /// </summary>
        public string DllName { get; set; }

        public string PublicKey { get; set; }

        public DllVerifyException() : base("Could not verify the application's authenticity") { }

        public DllVerifyException(Exception e) : base("Could not verify the application's authenticity", e) { }

        /// <summary>
        /// Without DllName the public key is left out and the generic text is used; any inner
        /// exception message is appended after a colon and newline.
        /// </summary>
        public string GetAlertString()
        {
            string errorMessage = string.Empty;
            if (DllName != null)
            {
                errorMessage = $"Could not verify the authenticity of {DllName}";
                if (!string.IsNullOrEmpty(PublicKey)) errorMessage += $"\n(Public key: {PublicKey})";
            }
            else errorMessage = "Could not verify the application's authenticity";

            if (InnerException != null)
            {
                errorMessage += $":\n{InnerException.Message}";
            }

            return errorMessage;
        }

    }
}
