/*
 * Wraps an Assembly to report its exe path, version and a release label, and to open its embedded
 * resources. The second constructor replaces the reported path. Download and Update use that path
 * as the file to restart or copy over.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Diag.Sfx {
    public class ExecutingAssembly {
        private readonly Assembly _assembly;
        private bool _isAssemblyLocationOverride;
        private string _assemblyLocationOverride;

        public string ExeFile {
            get {
                if (_isAssemblyLocationOverride) return _assemblyLocationOverride;
                return _assembly.Location;
            }
        }


        /// <summary>
        /// Uses the AssemblyConfigurationAttribute text as the release label; null when the
        /// attribute is absent.
        /// </summary>
        public string ReleasedDate {
            get {
                var attrs = _assembly.GetCustomAttributes(true).OfType<AssemblyConfigurationAttribute>();
                return attrs.FirstOrDefault()?.Configuration;
            }
        }

        public string Version => _assembly.GetName().Version.ToString();

        public ExecutingAssembly(Assembly assembly) {
            _assembly = assembly;
        }

        public ExecutingAssembly(Assembly assembly, string assemblyLocationOverride) {
            _assembly = assembly;
            _isAssemblyLocationOverride = true;
            _assemblyLocationOverride = assemblyLocationOverride;
        }

        public Stream GetResourceStream(string resourceNameEndsWith) {
            // Single requires exactly one resource name ending with the suffix; none or several
            // throw InvalidOperationException.
            var resourceName = _assembly.GetManifestResourceNames().Single(str => str.EndsWith(resourceNameEndsWith));
            return _assembly.GetManifestResourceStream(resourceName);
        }
    }
}
