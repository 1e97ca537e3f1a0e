using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;
using Xunit;

namespace Diag.Tests
{
    public class DllVerifyTests
    {
        // Each copy of DllVerify runs in its own context, so the VerifiedAssembly.Current it sets stays out
        // of the other tests. The file loaded is the copy itself, unsigned: its check fails here.
        [Fact]
        public void LoadThroughVerifiedAssemblyThrowsForFileThatFailsVerification()
        {
            foreach (var dll in new[] { "SdReporting.dll", "TorvaTorSfx.dll" })
            {
                var context = new AssemblyLoadContext(dll, isCollectible: true);
                try
                {
                    var copy = context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, dll));
                    RuntimeHelpers.RunClassConstructor(copy.GetType("Diag.Lib.DllVerify", true)!.TypeHandle);
                    var loadFrom = copy.GetType("Diag.Lib.VerifiedAssembly", true)!.GetMethod("LoadFrom")!;
                    var e = Assert.Throws<TargetInvocationException>(() => loadFrom.Invoke(null, new object[] { copy.Location }));
                    Assert.Equal("DllVerifyException", e.InnerException!.GetType().Name);
                }
                finally { context.Unload(); }
            }
        }
    }
}
