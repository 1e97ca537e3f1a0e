/*
 * Tests the self-extracting wrapper assembly, reached through the Sfx extern alias: bundled
 * payload extraction under a chosen base directory, JSON reading of a typed version object,
 * quoting of the launcher path, and starting a downloaded update only when its SHA-256 matches.
 * The update test runs the built wrapper as a separate process against a loopback HttpListener
 * that serves a version file and an update. The update is a shell script that writes its arguments
 * to a file, so the test learns whether and how the update was started.
 */
extern alias Sfx;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using Sfx::Diag.Sfx;

namespace Diag.Tests
{
    public class SfxTests
    {
        [Fact]
        public void BundledPayloadExtractsIntoValleVanUnderBaseDir()
        {
            var baseDir = Directory.CreateTempSubdirectory().FullName;
            // The base directory is set on the shared Current properties before SfxExtract is
            // built, so the extraction lands in the ValleVan folder under it, which the StartsWith
            // assert checks.
            Sfx::Diag.ValleVanProperties.Current.BaseDir = baseDir;
            var extract = new SfxExtract(new Sfx::Diag.CmdLine(new string[0]), null);

            Assert.Equal(SfxExit.Code.Ok, extract.Sfx().ExitCode);
            Assert.StartsWith(Path.Combine(baseDir, Extract.ValleVan), extract.SfxDir);
            Assert.True(File.Exists(Path.Combine(extract.SfxDir, "SdReporting.dll")));
            Assert.True(File.Exists(Path.Combine(extract.SfxDir, "TorvaTor.dll")));
            Assert.True(File.Exists(Path.Combine(extract.SfxDir, "TorvaTor.runtimeconfig.json")));
            Assert.True(File.Exists(Path.Combine(extract.SfxDir, "TorvaTorSfx.exe")));
            Directory.Delete(baseDir, true);
        }

        // The wrapper reads an object whose type it is given, as the version file of a download.
        [Fact]
        public void WrapperJsonReadsAnObjectGivenItsType()
        {
            var back = (DlVersion)Sfx::Diag.Lib.Json.FromJsonString("{\"Version\":\"3.0.41\"}", typeof(DlVersion), null);

            Assert.Equal("3.0.41", back.Version);
        }

        // The wrapper passes its own path on as sd-launcher (AddSdLauncher): a path with a space reaches the tool
        // it starts as one quoted argument.
        [Fact]
        public void LauncherPathWithASpaceIsPassedOnAsOneArgument()
        {
            var cmdLine = Sfx::Diag.CmdLine.CreateAndInit(new string[0], null);
            var launcher = Sfx::Diag.CmdLineCommands.CmdLineShared.CreateSdLauncher();
            launcher.CmdLineValue = @"C:\Users\Jo Ann\TorvaTorSfx.exe";
            launcher.IsPresent = true;
            cmdLine.AddCmdLineCommand(launcher);

            // The value follows the sd-launcher name inside double quotes, so the space in "Jo
            // Ann" stays within one argument.
            Assert.Equal(@"sd-launcher ""C:\Users\Jo Ann\TorvaTorSfx.exe""", cmdLine.ArgsWithoutSdUpdate());
        }

        [Fact]
        public void WrapperStartsTheDownloadedUpdateOnlyWhenItsSha256Matches()
        {
            var updated = RunWrapperAgainstUpdate(matchingSha256: true);
            Assert.Equal((int)SfxExit.Code.ExitAsUpdated, updated.ExitCode);
            Assert.StartsWith("sd-update ", updated.UpdateArgs);

            // When the advertised hash is not the script's, the wrapper must not exit as updated
            // and the script never runs, so no arguments file is written.
            var notUpdated = RunWrapperAgainstUpdate(matchingSha256: false);
            Assert.NotEqual((int)SfxExit.Code.ExitAsUpdated, notUpdated.ExitCode);
            Assert.Null(notUpdated.UpdateArgs);
        }

        // Runs the built wrapper against a downloads server on 127.0.0.1 whose update is a script that records the
        // arguments it is started with.
        private static (int ExitCode, string UpdateArgs) RunWrapperAgainstUpdate(bool matchingSha256)
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            var updateArgs = Path.Combine(dir, "update-args.txt");
            // The script writes every argument it receives to update-args.txt, then sleeps for 5
            // seconds.
            var update = Encoding.ASCII.GetBytes($"#!/bin/sh\necho \"$@\" > {updateArgs}\nsleep 5\n");
            // A match uses the lowercase hex SHA-256 of the exact script bytes; otherwise a fixed
            // 64-character string that differs from it.
            var sha256 = matchingSha256 ? Convert.ToHexStringLower(SHA256.HashData(update)) : new string('0', 64);
            // Keys are request URL paths: the version file advertises 99.0.0 together with the
            // hash, and the exe path serves the script.
            var files = new Dictionary<string, byte[]>
            {
                ["/TorvaTor.json"] = Encoding.UTF8.GetBytes($"{{\"Version\":\"99.0.0\",\"Sha256\":\"{sha256}\"}}"),
                ["/TorvaTorSfx.exe"] = update
            };
            var port = FreePort();
            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // Serves in the background while the listener runs; any unknown path gets 404, and
            // every response is closed so the request completes.
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    if (files.TryGetValue(context.Request.Url.AbsolutePath, out var body))
                        context.Response.OutputStream.Write(body);
                    else
                        context.Response.StatusCode = 404;
                    context.Response.Close();
                }
            });

            // sd-base points the wrapper at the temporary directory, and TORVATOR_DOWNLOADS_URL
            // points it at the local server.
            var start = new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "TorvaTorSfx"), $"sd-base {dir} sd-log sfx")
            {
                Environment = { ["TORVATOR_DOWNLOADS_URL"] = $"http://127.0.0.1:{port}/" }
            };
            using var wrapper = Process.Start(start);
            Assert.True(wrapper.WaitForExit(60000));
            // The script may still be starting after the wrapper has exited, so the test waits up
            // to 5 seconds for its arguments file.
            if (wrapper.ExitCode == (int)SfxExit.Code.ExitAsUpdated)
                SpinWait.SpinUntil(() => File.Exists(updateArgs), 5000);
            // UpdateArgs is null when the script never wrote its file.
            var result = (wrapper.ExitCode, File.Exists(updateArgs) ? File.ReadAllText(updateArgs) : null);
            Directory.Delete(dir, true);
            return result;
        }

        private static int FreePort()
        {
            // Binding to port 0 lets the OS pick a free loopback port, which is read from
            // LocalEndpoint and released by Stop.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }
    }
}
