/*
 * Performs one URL check through the SdWebRequest wrapper, which is given the IgnoreCertificate,
 * Method and Timeout settings. It records the body and status code on the base, then lets the
 * base's CheckResponse decide Ok or Fail.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Diag.Collect.Lib.HTTP;
using Diag.Database.Models.Network;
using static Diag.Database.Models.Network.NetUrlCheck.Enums;
using static Diag.Database.Models.DalreLin.SdFact.Enums;
using Diag.Lib;

namespace Diag.Collect.Cmds
{
    public class UrlChecker : UrlCheckerBase
    {
        public UrlChecker(string id, List<ProductName.ProductShortName> productShortNames, string url, string purpose, CheckByType checkBy, string expectedResponse)
            : base(id, productShortNames, url, purpose, checkBy, expectedResponse)
        { }

        public UrlChecker(string id, ProductName.ProductShortName productShortName, string url, string purpose, CheckByType checkBy, string expectedResponse)
            : base(id, productShortName, url, purpose, checkBy, expectedResponse)
        { }

        public override void Test(ProductName.ProductShortName productShortName)
        {
            // Stored before the request so CreateNetUrlCheck names the tested product even when
            // the request throws.
            _productShortName = productShortName;

            try
            {
                using (SdWebRequest request = SdWebRequest.Create(Url))
                {
                    request.IgnoreCertificate = IgnoreCertificate;
                    request.Method = Method;
                    request.Timeout = Timeout;

                    using (SdWebResponse response = request.GetResponse())
                    {
                        using (StreamReader streamReader = new StreamReader(response.GetResponseStream()))
                        {
                            // Trimming modes are checked in order: full whitespace removal wins
                            // over a plain end trim, and with neither set the body is kept
                            // verbatim.
                            if (IsResponseFullyTrimmed)
                            {
                                Response = streamReader.ReadToEnd().TrimAllWhitespace();
                            }
                            else if (IsResponseTrimmed)
                            {
                                Response = streamReader.ReadToEnd().Trim();
                            }
                            else
                            {
                                Response = streamReader.ReadToEnd();
                            }
                        }

                        // The status code is read only after the body has been consumed; a request
                        // that throws before this point leaves the previous code in place.
                        ResponseHttpStatusCode = response.StatusCode;
                    }
                }

                Status = CheckResponse();
            }
            catch (Exception exception)
            {
                Exception = exception;
                Status = Status.Exception;
            }
        }
    }
}
