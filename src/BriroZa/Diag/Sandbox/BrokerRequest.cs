namespace Diag.Sandbox
{
    /// <summary>The part of every request the broker reads before dispatching: the op and its id.</summary>
    internal class BrokerRequest
    {
        public string Op { get; set; }

        public string RequestId { get; set; }
    }

    internal sealed class OpenUrlRequest : BrokerRequest
    {
        public string Url { get; set; }
    }

    internal sealed class ApplyUpdateRequest : BrokerRequest
    {
        public string Version { get; set; }
    }

    /// <summary>Open-file, save-file and folder pickers share one request shape.</summary>
    internal sealed class PickPathRequest : BrokerRequest
    {
        public string Title { get; set; }

        public string Filter { get; set; }

        public string DefaultExt { get; set; }

        public string SuggestedFileName { get; set; }

        public string InitialPath { get; set; }

        public string Description { get; set; }

        public long OwnerHwnd { get; set; }
    }

    internal sealed class DecryptRequest : BrokerRequest
    {
        public string UrlParameters { get; set; }

        public long OwnerHwnd { get; set; }
    }
}
