/*
 * Performs one URL check with the framework's HttpWebRequest and records the status code and body
 * on the base before CheckResponse decides Ok or Fail. Any exception during the request, the read
 * or the comparison ends the check as Status.Exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

using Diag.Database.Models.Network;
using static Diag.Database.Models.Network.NetUrlCheck.Enums;
using static Diag.Database.Models.DalreLin.SdFact.Enums;
using Diag.Lib;

namespace Diag.Collect.Cmds
{
    public class UrlChecker2 : UrlCheckerBase
    {
        public UrlChecker2(string id, List<ProductName.ProductShortName> productShortNames, string url, string purpose, CheckByType checkBy, string expectedResponse)
            : base(id, productShortNames, url, purpose, checkBy, expectedResponse)
        { }

        public UrlChecker2(string id, ProductName.ProductShortName productShortName, string url, string purpose, CheckByType checkBy, string expectedResponse)
            : base(id, productShortName, url, purpose, checkBy, expectedResponse)
        {
            ProductShortNames = new List<ProductName.ProductShortName> { productShortName };
        }

        public override void Test(ProductName.ProductShortName productShortName)
        {
            _productShortName = productShortName;

            try
            {
                // WebRequest.Create returns an HttpWebRequest for http and https URLs; any other
                // scheme fails the cast and lands in the catch.
                var webRequest = (HttpWebRequest)WebRequest.Create(Url);
                webRequest.Method = Method;
                webRequest.Timeout = Timeout;

                // HttpWebRequest.GetResponse throws a WebException for error statuses such as 404,
                // so those checks end as Status.Exception rather than reaching a statusCode
                // comparison.
                using (var response = (HttpWebResponse)webRequest.GetResponse())
                {
                    // The code is taken before the body is read, so it is set even if reading
                    // fails.
                    ResponseHttpStatusCode = response.StatusCode;

                    var dataStream = response.GetResponseStream();

                    // With no stream, Response keeps whatever value it already had.
                    if (dataStream != null)
                    {
                        using (var streamReader = new StreamReader(dataStream))
                        {
                            // Full whitespace removal takes precedence over a plain trim;
                            // otherwise the body is used as read.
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
