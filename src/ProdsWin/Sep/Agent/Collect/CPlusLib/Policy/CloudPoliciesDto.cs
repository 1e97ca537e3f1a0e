/*
 * Result of a cloud-policy query: a success flag, error text and the policy list.
 */
using System.Collections.Generic;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Policy
{
  public class CloudPoliciesDto
  {
    public bool IsOk { get; set; }
    public string ErrorMessage { get; set; }
    public List<CloudPolicyDto> CloudPolicies { get; set; }
  }
}
