/*
 * Copies isolate.ini from the isolate folder into the execution folder, trying at most once per
 * process and keeping any copy already there.
 */
using System.IO;

namespace Diag.Collect.Products.Win.Sep.Blade;

internal class SepBladeIsolate
{
    private static         bool _isCopied;
    private static readonly object _lock = new();

    internal static void Copy(string executionDir, string isolateDir)
    {
        if (_isCopied) return;
        lock (_lock)
        {
            if (_isCopied)
                return;
            // The flag is set before copying, so a failed copy is not retried.
            _isCopied = true;

            const string file = "isolate.ini";
            var isolate = Path.Combine(isolateDir, file);
            var execution = Path.Combine(executionDir, file);
            if (!File.Exists(execution)) File.Copy(isolate, execution);
        }
    }
}
