/*
 * A telemetry ping. It has read-only language, machine, session, version and product values, plus
 * settable error, module, parameter list and a replace-first-occurrence flag.
 */
using System.Collections.Generic;

namespace Diag.Telemetry
{
    public interface IPing
    {
        string Language { get; }

        string MachineId { get; }

        string SessionId { get; }

        string Version { get; }

        string Product { get; }

        string Error { get; set; }

        string Module { get; set; }

        List<Parameter> ParameterList { get; set; }

        bool ReplaceFirstOccurrence { get; set; }
    }
}
