/*
 * Holds one check result for an interface; the constructor sets only the check kind and error
 * flag, and Status and Information stay at their defaults unless set through an initializer.
 */
using Diag.Document;

namespace Diag.Reports.Msft.Os.Findings.InternetConnection
{
    public class NicMapTest
    {
        public enum TestIdType
        {
            NicUp,
            UnauthorizedIpv4Range,
            UnauthorizedIpv6Range,
            ValidIPv4
        }

        public TestIdType TestId { get; set; }
        public bool IsError { get; set; }
        public Status Status { get; set; }
        public string Information { get; set; }

        public NicMapTest(TestIdType testId, bool isError)
        {
            TestId = testId;
            IsError = isError;
        }
    }
}
