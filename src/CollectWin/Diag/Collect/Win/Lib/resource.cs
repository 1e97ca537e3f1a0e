/*
 * Loads an embedded XAML resource from an assembly in the executable's directory and deserializes
 * it.
 */
using System.IO;
using System.Reflection;
using System.Xaml;

using Diag.Lib;

namespace Diag.Collect.Win.Lib {
	public class Resource {
		public static T Load<T>(string dll, string resource) {
			Assembly au = VerifiedAssembly.LoadFrom(Path.Combine(VerifiedAssembly.ExecutionDir, dll));
			Stream resourceStream = au.GetManifestResourceStream(resource);
			// A missing resource returns default(T), not an exception.
			if (resourceStream == null) return default(T);
			return (T)XamlServices.Load(resourceStream);
		}
	}
}
