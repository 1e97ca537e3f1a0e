namespace Diag.Sandbox
{
    /// <summary>Every reply carries the request's op and id back, and whether it succeeded.</summary>
    internal class BrokerResponse
    {
        public bool Ok { get; set; }

        public string Error { get; set; }

        public string RequestId { get; set; }

        public string Op { get; set; }
    }

    internal sealed class CheckUpdateResponse : BrokerResponse
    {
        public string Version { get; set; }

        public bool UpdateAvailable { get; set; }
    }

    internal sealed class PickPathResponse : BrokerResponse
    {
        public string Path { get; set; }

        public bool Cancelled { get; set; }
    }

    internal sealed class DecryptResponse : BrokerResponse
    {
        public string Key { get; set; }

        public string Iv { get; set; }
    }
}
