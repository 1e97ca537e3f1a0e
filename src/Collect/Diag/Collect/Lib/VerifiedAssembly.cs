using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

using Diag.Lib;

namespace Diag.Collect.Lib {
	/// <summary>
	/// Application methods to avoid loading modified code into the application.
	/// </summary>
public abstract class VerifiedAssembly {

	/// <summary>
	/// Retrieve an Assembly from the directory where this executable is running.
	/// </summary>
	/// <remarks>
	/// Elevating privilege this way seems to be the cosher approach.  Using LoadFrom involves resolving
	/// relative paths based on the current working directory (see http://en.csharp-online.net/Safe_Assembly_Loading_3.0).
	/// </remarks>
	public static Assembly LoadFileInExeDir(string filename) {
		// LoadFile loads from this exact path without using a load context, so a file with the
		// same identity somewhere else does not stand in for it.
		return LoadFile(Path.Combine(ExecutionDir, filename));
	}

	/// <summary>
	/// Retrieve an Assembly from the directory where this executable is running.
	/// </summary>
	/// <remarks>
	/// Elevating privilege this way seems to be the cosher approach.  Using LoadFrom involves resolving
	/// relative paths based on the current working directory (see http://en.csharp-online.net/Safe_Assembly_Loading_3.0).
	/// </remarks>
	public static Assembly LoadFromExeDir(string filename) {
		// LoadFrom uses the load-from context, where dependencies are resolved from this same
		// directory.
		return LoadFrom(Path.Combine(ExecutionDir, filename));
	}

	public static Assembly LoadFile(string path) {
		path = NormalizeExtension(path);
		// When Current is null, no check is made and the assembly loads anyway.
		Current?.Verify(path);
		return Assembly.LoadFile(path);
	}

	public static Assembly LoadFrom(string path) {
		path = NormalizeExtension(path);
		// Verification is done on the path after extension normalisation, and that same file is
		// the one loaded.
		Current?.Verify(path);
		return Assembly.LoadFrom(path);
	}

	/// <summary>
	/// Tool supports exe and dll, but at least DoubleAgent load fails.  Presumably, which one depends on the context within
	///		which it was loaded.  So, we look for both.
	/// </summary>
	private static string NormalizeExtension(string path) {
		try {
			// A name without separators is treated as a file in the executable's directory, not
			// the working directory.
			if( ! path.Contains("/") && ! path.Contains("\\") ) {
				// Must be relative.
				path = Path.Combine(ExecutionDir, path);
			}
			// The name as given is tried first, then with .dll added, then with .exe added. For
			// example, "Foo" resolves to "Foo.dll" when only that file exists.
			if( File.Exists(path) ) return path;

			// Check the other extension
			string normalized = path + ".dll";
			if( File.Exists(normalized) ) return normalized;
			normalized = path + ".exe";
			if( File.Exists(normalized) ) return normalized;
		} catch { } // Don't fail here.
		// When no candidate exists, the path is returned after any directory has been added but
		// with no extension appended.
		return path;
	}


	/// <summary>
	/// Subclasses install the verifier here, and every static loader goes through it.
	/// </summary>
	protected static VerifiedAssembly Current { get; set; }
	protected virtual void Verify(string path) { }

	public static string ExecutionDir {
		// This is based on this assembly's location, not the process's working directory.
		get { return Path.GetDirectoryName(typeof(VerifiedAssembly).Assembly.Location); }
	}

} // ~Lib.VerifiedAssembly
}
