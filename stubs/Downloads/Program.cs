// Stand-in for the downloads server (https://downloads.example/tool/) that TorvaTorSfx's Download reads.
// Usage: Downloads <folder> <update file> [port] [version]. Copies the update file into the folder as TorvaTorSfx.exe,
// writes the version file TorvaTor.json beside it with the given version (else the update file's assembly Version;
// a single-file publish is not a plain assembly, so give it its version) and the file's Sha256, and serves the
// folder on 127.0.0.1 only. Point TORVATOR_DOWNLOADS_URL at http://127.0.0.1:<port>/.
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text.Json;

var folder = Directory.CreateDirectory(args[0]).FullName;
var updateFile = Path.Combine(folder, "TorvaTorSfx.exe");
File.Copy(args[1], updateFile, true);
var version = new
{
    Version = args.Length > 3 ? args[3] : AssemblyName.GetAssemblyName(updateFile).Version.ToString(),
    Created = File.GetLastWriteTimeUtc(args[1]).ToString("yyyy-MM-dd"),
    Sha256 = Convert.ToHexStringLower(SHA256.HashData(File.ReadAllBytes(updateFile)))
};
File.WriteAllText(Path.Combine(folder, "TorvaTor.json"), JsonSerializer.Serialize(version));

var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{(args.Length > 2 ? args[2] : "8817")}/");
listener.Start();
Console.WriteLine($"Serving {folder} on {string.Join(" ", listener.Prefixes)}: Version {version.Version}, Sha256 {version.Sha256}");
while (true)
{
    var context = listener.GetContext();
    var file = Path.Combine(folder, Path.GetFileName(context.Request.Url.AbsolutePath));
    Console.WriteLine($"{context.Request.HttpMethod} {context.Request.Url.AbsolutePath}");
    if (File.Exists(file))
        using (var stream = File.OpenRead(file))
            stream.CopyTo(context.Response.OutputStream);
    else
        context.Response.StatusCode = 404;
    context.Response.Close();
}
