using System;
using Diag.Sandbox;

namespace BriroZa.Sandbox
{
    /// <summary>What the broker server needs from the side that does the work.</summary>
    internal interface IBrokerDispatcher
    {
        /// <summary>The process id of the contained viewer; 0 until it is known.</summary>
        uint InnerProcessId { get; }

        /// <summary>Waits until the contained viewer's process id is known; false on timeout.</summary>
        bool WaitForInnerProcessId(TimeSpan timeout);

        /// <summary>Carries out one operation; <paramref name="json"/> is the whole request.</summary>
        BrokerResponse Dispatch(string op, string json);
    }
}
