/*
 * Keeps one shared instance that carries the agent config written by EpAgent.InitBeforeScan and a
 * list of agent features.
 */
using System.Collections.Generic;
using Diag.Database.Models.Sep;

namespace Diag.Collect.Products.Win.Sep.Agent
{
    internal class EpAgentConfig
    {
        internal static EpAgentConfig Current { get; } = new EpAgentConfig();
        internal SepAgentConfig SepAgentConfig { get; set; }
        internal List<SepAgentFeature> SepAgentFeatures { get; } = new List<SepAgentFeature>();
    }
}
