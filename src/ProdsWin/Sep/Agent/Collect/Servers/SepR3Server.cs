/*
 * Supplies the cloud server type. It reads status from the CLOUD status key and takes its URI from
 * the last connected server recorded there. If that value cannot be read, it falls back to the
 * cloud connection's bootstrap URL.
 */
using System;
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib;
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Cc;
using Diag.Database.Models.DalreLin;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect.Servers
{
    class SepR3Server : SepCloudServer
    {
        protected override string CcStatusKey => "Network\\CLOUD\\Status";

        internal override string Type => "Cloud";

        protected override bool TryGetUri(out Uri uri)
        {
            CcValueDto ccValueDto =
                SepLib.GetCcValue("Network\\CLOUD\\Status", "LastConnectedServer", CcDtoHelper.CcValueType.String);

            if (ccValueDto != null && !ccValueDto.IsError)
            {
                uri = new Uri(ccValueDto.ValueStr);
                return true;
            }
            else
            {
                // This is reached only when the last connected server value is missing or an
                // error.
                if (EpCloudConnection.TryGet(out EpCloudConnection epCloudConnection))
                {
                    uri = new Uri(epCloudConnection.BootstrapUrl);
                    return true;
                }
                else
                {
                    uri = null;
                    return false;
                }
            }
        }
    }
}
