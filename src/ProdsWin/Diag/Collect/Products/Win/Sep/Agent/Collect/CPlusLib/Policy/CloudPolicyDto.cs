using System;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Policy
{
    /// <summary>
    /// One cloud policy as UpdateConfig stores it: name, version, when the agent received it, and
    /// the policy document as JSON text.
    /// </summary>
    public class CloudPolicyDto
    {
        public string Name { get; set; }
        public string Version { get; set; }
        public DateTimeOffset Received { get; set; }
        public string Json { get; set; }
    }
}
