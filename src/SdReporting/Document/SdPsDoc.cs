/*
 * Saves and loads an SdPsDoc, which is the base document plus product, company and version
 * strings. Write and Read run BinaryFormatter over the whole object graph, so each reads what the
 * other wrote. The private stream helpers pair binary with binary and JSON with JSON.
 */
using System;
using System.IO;
using System.Text;
using Diag.Lib;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.Json;

namespace Diag.Document
{
	/// <summary>
	/// BinaryFormatter requires this attribute on every serialized type, or Serialize throws.
	/// </summary>
	[Serializable]
	public sealed class SdPsDoc : SdDoc
	{
		private const string IsLinuxPsDoc = "SdPsDoc.IsLinuxPsDoc";

		public string Product { get; set; }
		public string Company { get; set; }
		public string Version { get; set; }

		public SdPsDoc() : base()
		{

		}

		public SdPsDoc(Display display) : this()
		{
			Display = display;
		}

		private MemoryStream WriteBinary()
		{
			var ms = new System.IO.MemoryStream();
			var bf = new BinaryFormatter();
			bf.Serialize(ms, this);
			return ms;
		}

		private MemoryStream WriteJson()
		{
			var s = Json.ToJsonString(this, null);
			return new MemoryStream(Encoding.UTF8.GetBytes(s));
		}

		public void Write(string file)
		{
			using var fs = System.IO.File.OpenWrite(file);
			var bf = new BinaryFormatter();
			bf.Serialize(fs, this);
		}

		private static SdPsDoc ReadBinary(MemoryStream ms)
		{
			var bf = new BinaryFormatter();
			return bf.Deserialize(ms) as SdPsDoc;
		}

		private static SdPsDoc ReadJson(MemoryStream ms, Version version)
		{
			return Json.FromJsonString<SdPsDoc>(Encoding.UTF8.GetString(ms.ToArray()), version, null);
		}

		public static SdPsDoc Read(string file)
		{
			using var fs = System.IO.File.Open(file, FileMode.Open);
			var bf = new BinaryFormatter();
			// The as cast gives null, not an exception, when the file holds another type.
			return bf.Deserialize(fs) as SdPsDoc;
		}
	}
}
