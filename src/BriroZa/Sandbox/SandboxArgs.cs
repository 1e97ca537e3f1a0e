using System;
using System.Collections.Generic;
using Diag.CmdLineCommands;

namespace BriroZa.Sandbox;

/// <summary>
/// The sandbox switches found on a command line (by CmdLineShared.SandboxSwitches, with their
/// values) and the arguments that are not sandbox switches.
/// </summary>
internal sealed class SandboxArgs
{
    private readonly Dictionary<string, string> _values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    private SandboxArgs()
    {
    }

    /// <summary>Every argument that is not a sandbox switch or a sandbox switch's value, in order.</summary>
    internal List<string> Others { get; } = new List<string>();

    internal bool Has(string name) => _values.ContainsKey(name);

    internal string Value(string name) => _values.TryGetValue(name, out var value) ? value : null;

    internal static SandboxArgs Parse(string[] args)
    {
        var result = new SandboxArgs();
        for (var i = 0; i < args.Length; i++)
        {
            var entry = CmdLineShared.FindSandboxSwitch(args[i]);
            if (entry == null)
            {
                result.Others.Add(args[i]);
                continue;
            }
            string value = null;
            // A switch's value is taken from the following argument; a missing one reads as empty.
            for (var v = 0; v < entry.ValueCount; v++)
            {
                i++;
                value = i < args.Length ? args[i] : string.Empty;
            }
            result._values[entry.Name] = value ?? string.Empty;
        }
        return result;
    }
}
