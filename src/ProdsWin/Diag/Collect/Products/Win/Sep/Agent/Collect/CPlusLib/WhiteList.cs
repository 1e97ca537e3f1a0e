using System.Collections.Generic;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib
{
    /// <summary>
    /// The Cc setting subtrees copied whole by AllCcPaths: the ones the agent collectors read
    /// (features, final/client/server settings with their exceptions, protection engines, cloud and
    /// Spoc connection status). SEP\CloudConnection is left out because it holds the agent's token.
    /// </summary>
    internal static class WhiteList
    {
        public static readonly IReadOnlyList<string> Settings = new List<string>
        {
            "SEP\\InstalledFeatures",
            "SEP\\Settings\\Final",
            "SEP\\Settings\\Client",
            "SEP\\Settings\\Server",
            "AutoProtect\\Options",
            "TDAD\\Settings",
            "Network\\CLOUD\\Status",
            "Network\\Spoc\\Status",
            "SyvenorPlatformDefs\\Features\\release_manager\\releases",
        };
    }
}
