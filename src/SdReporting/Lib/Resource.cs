/*
 * Loads XAML-serialized objects either from a file or from an embedded resource in a named
 * assembly. The assembly comes from the preset list when IsResourceAssemblies is set, and
 * otherwise from VerifiedAssembly loading it from the executable's directory.
 */
using System.Reflection;
using Portable.Xaml;

namespace Diag.Lib
{
    public class Resource
    {
        public static List<Assembly>? ResourceAssemblies;
        public static bool IsResourceAssemblies;

        public static T Load<T>(string dll, string resource)
        {
            Stream? stream = GetAssembly(dll)!.GetManifestResourceStream(resource);
            // A missing resource returns default(T), which is null for reference types, instead of
            // throwing.
            if (stream == null)
            {
                return default(T)!;
            }

            return (T)XamlServices.Load(stream);
        }

        public static T Load<T>(string file)
        {
            return (T)XamlServices.Load(file);
        }

        public static Assembly GetAssembly(string dll)
        {
            // Assemblies in the preset list are matched by simple name only, without version.
            return IsResourceAssemblies ? ResourceAssemblies?.Find(p => p.GetName().Name == dll)! :
                VerifiedAssembly.LoadFromExeDir(dll);
        }
    }
}
