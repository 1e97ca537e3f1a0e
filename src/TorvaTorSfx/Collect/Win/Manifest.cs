/*
 * Loads a list of file names from a text resource embedded in a separate manifest assembly, after
 * checking that assembly with DllVerify. Each non-empty line of the resource becomes one entry in
 * Files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Diag.Lib;

namespace Diag.Collect.Win
{
    internal class Manifest
	{
		private const string ManifestDll = "TorvaTorManifest.dll";

		public bool IsValid { get; set; }

		public static Manifest Create(string dir)
		{
			var dllpath = Path.Combine(dir, ManifestDll);

			// Any result other than Valid stops loading with a DllVerifyException carrying the
			// file name.
			if (DllVerify.VerifyFile(dllpath) != DllVerify.VerifyResult.Valid)
				throw new DllVerifyException {DllName = Path.GetFileName(dllpath)};

			var assembly = Assembly.LoadFrom(dllpath);
			
			using (var text = assembly.GetManifestResourceStream("Diag.Collect.Win.TorvaTorFiles.txt"))
			{
				if (text == null)
					throw new Exception($"Unable to access file TorvaTorFiles.txt from {ManifestDll}");
				
				using var reader = new StreamReader(text);
				var text2 = reader.ReadToEnd();
				// Splits on Environment.NewLine and drops empty lines; lines holding only spaces
				// are kept.
				var array = text2.SplitOnNewLine();
				var manifest = new Manifest();

				for (var i = 0; i < array.Length; i++)
				{
					if (!string.IsNullOrEmpty(array[i]))
					{
						manifest.Files.Add(array[i]);
					}
				}

				return manifest;
			}
		}

		private string FilesToString()
		{
			var stringBuilder = new StringBuilder();

			foreach (var text in Files)
			{
				stringBuilder.AppendLine(text);
			}

			return stringBuilder.ToString();
		}

		public List<string> Files { get; set; } = new();
	}
}
