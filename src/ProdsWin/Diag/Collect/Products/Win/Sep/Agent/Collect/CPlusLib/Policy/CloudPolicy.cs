using System;
using System.Collections.Generic;
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Cc;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Policy
{
    /// <summary>
    /// Reads the cloud policies a cloud-enrolled agent keeps in its Cc settings store: one child
    /// key per policy, named after the policy, holding its Version, Received time and Json.
    /// </summary>
    internal static class CloudPolicy
    {
        private const string CloudPoliciesPath = @"SEP\CloudPolicies";

        /// <summary>
        /// is32Bit is the bitness StLibC.Current already loads its native library by (StLibC4, else
        /// StLibC5), so the reads go through SepLib. Never throws: a library that does not load or a
        /// failed read gives IsOk false with the error text.
        /// </summary>
        public static CloudPoliciesDto Create(bool is32Bit)
        {
            try
            {
                var names = SepLib.GetCcNames(CloudPoliciesPath);
                if (names.Error != null)
                {
                    return new CloudPoliciesDto { IsOk = false, ErrorMessage = names.Error };
                }

                var policies = new List<CloudPolicyDto>();
                foreach (var name in names.Names)
                {
                    var values = SepLib.GetCcValues(CloudPoliciesPath + @"\" + name);
                    if (values.Error != null)
                    {
                        return new CloudPoliciesDto { IsOk = false, ErrorMessage = values.Error };
                    }

                    var policy = new CloudPolicyDto { Name = name };
                    foreach (var value in values.CcValues)
                    {
                        switch (value.Name)
                        {
                            case "Version":
                                policy.Version = value.ValueStr;
                                break;
                            case "Received":
                                policy.Received = new CcFileTime(value.ValueStr).AsDateTime;
                                break;
                            case "Json":
                                policy.Json = value.ValueStr;
                                break;
                        }
                    }
                    policies.Add(policy);
                }

                return new CloudPoliciesDto { IsOk = true, CloudPolicies = policies };
            }
            catch (Exception ex)
            {
                return new CloudPoliciesDto { IsOk = false, ErrorMessage = ex.Message };
            }
        }
    }
}
