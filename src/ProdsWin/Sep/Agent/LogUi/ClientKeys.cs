/*
 * Registry paths for the endpoint client, with the Smc key built beneath the main key.
 */
namespace Diag.Collect.Products.Win.Sep.Agent.LogUi
{
    internal class ClientKeys
    {
        internal const string EpKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Alvovio\Alvovio Endpoint Protection";
        internal const string EpSmcKey = ClientKeys.EpKey + @"\Smc";
    }
}
