/*
 * Holds the configuration and outcome of one HTTP check and turns them into a NetUrlCheckCache
 * record. A subclass's Test sets the tested short name, Response and ResponseHttpStatusCode, then
 * calls CheckResponse to set Status. CreateNetUrlCheck belongs after Test, since the record's Id
 * and product name come from the last tested short name.
 */
using Diag.Database.Models.Network;
using System;
using System.Collections.Generic;
using System.Net;
using static Diag.Database.Models.Network.NetUrlCheck.Enums;
using static Diag.Database.Models.DalreLin.SdFact.Enums;

namespace Diag.Collect.Cmds
{
    public abstract class UrlCheckerBase
    {
        /// <summary>
        /// Set by Test, not by the constructors; until Test runs it holds the enum's default value.
        /// </summary>
        protected ProductName.ProductShortName _productShortName;
        public abstract void Test(ProductName.ProductShortName productShortName);

        public string BaseId { get; set; }
        public List<ProductName.ProductShortName> ProductShortNames { get; set; }
        public string Group { get; set; }
        public bool IgnoreCertificate { get; set; }
        public string Url { get; set; }
        public string Purpose { get; set; }
        public string Method { get; set; } = "Get";
        public string ExpectedResponse { get; set; }
        public HttpStatusCode ResponseHttpStatusCode { get; set; }
        /// <summary>
        /// Only copied into the report; the requests themselves use Url.
        /// </summary>
        public int Port { get; set; } = 443;
        public CheckByType CheckBy { get; set; }
        public bool IsResponseTrimmed { get; set; }
        public bool IsResponseFullyTrimmed { get; set; }
        public Exception Exception { get; set; }
        public string Response { get; set; }
        /// <summary>
        /// Passed straight to the request; without an assignment it stays 0.
        /// </summary>
        public int Timeout { get; set; }
        public Status Status { get; set; }

        /// <summary>
        /// Private, so the two protected constructors share these assignments and each then
        /// supplies ProductShortNames.
        /// </summary>
        UrlCheckerBase(string baseId, string url, string purpose, CheckByType checkBy, string expectedResponse)
        {
            BaseId = baseId;
            Url = url;
            Purpose = purpose;
            CheckBy = checkBy;
            ExpectedResponse = expectedResponse;
        }

        protected UrlCheckerBase(string baseId, List<ProductName.ProductShortName> productShortNames, string url, string purpose, CheckByType checkBy, string expectedResponse)
            : this(baseId, url, purpose, checkBy, expectedResponse)
        {
            ProductShortNames = productShortNames;
        }

        /// <summary>
        /// A single short name is wrapped in a one-item list.
        /// </summary>
        protected UrlCheckerBase(string baseId, ProductName.ProductShortName productShortName, string url, string purpose, CheckByType checkBy, string expectedResponse)
            : this(baseId, url, purpose, checkBy, expectedResponse)
        {
            ProductShortNames = new List<ProductName.ProductShortName> { productShortName };
        }

        public NetUrlCheckCache CreateNetUrlCheck()
        {
            // Id joins the short name and BaseId with a dot, e.g. short name X and BaseId "login"
            // give "X.login". Error is null when the check did not throw, and StatusI stores the
            // enum's numeric value alongside its name.
            return new NetUrlCheckCache
            {
                Id = $"{_productShortName}.{BaseId}",
                CheckByStr = CheckBy.ToString(),
                Group = Group,
                ProductShortNameStr = _productShortName.ToString(),
                Url = Url,
                Error = Exception?.Message,
                Port = Port,
                Method = Method,
                Expected = ExpectedResponse,
                Response = Response,
                ResponseHttpStatusCodeStr = ResponseHttpStatusCode.ToString(),
                Purpose = Purpose,
                StatusStr = Status.ToString(),
                StatusI = (int)Status
            };

        }

        protected Status CheckResponse()
        {
            switch (CheckBy)
            {
                case CheckByType.equal:
                    // Ordinal, case-sensitive equality against the body as possibly trimmed by
                    // Test.
                    if (Response != ExpectedResponse)
                        return Status.Fail;
                    break;
                case CheckByType.startsWith:
                    if (!Response.StartsWith(ExpectedResponse))
                        return Status.Fail;
                    break;
                case CheckByType.contains:
                    if (!Response.Contains(ExpectedResponse))
                        return Status.Fail;
                    break;
                case CheckByType.statusCode:
                    // The code is compared by enum name, not number: a 200 response becomes "OK",
                    // so ExpectedResponse must be "OK" to pass.
                    if (ResponseHttpStatusCode.ToString() != ExpectedResponse)
                        return Status.Fail;
                    break;
                default:
                    // An unlisted CheckBy value throws; inside Test this ends as Status.Exception.
                    throw new Exception("Unknown CheckBy");
            }

            return Status.Ok;
        }
    }
}
