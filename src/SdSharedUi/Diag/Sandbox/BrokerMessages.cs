namespace Diag.Sandbox
{
    /// <summary>
    /// A request to the broker. Op is one of BrokerOps; RequestId is echoed in the response. The
    /// derived requests add the arguments of their operation.
    /// </summary>
    public class BrokerRequest
    {
        public string Op { get; set; }
        public string RequestId { get; set; }
    }

    public class OpenUrlRequest : BrokerRequest
    {
        public string Url { get; set; }
    }

    public class ApplyUpdateRequest : BrokerRequest
    {
        public string Version { get; set; }
    }

    public class PickOpenFileRequest : BrokerRequest
    {
        public string Title { get; set; }
        public string Filter { get; set; }
        public string InitialDirectory { get; set; }
        public long OwnerHwnd { get; set; }
    }

    public class PickSaveFileRequest : BrokerRequest
    {
        public string Title { get; set; }
        public string Filter { get; set; }
        public string DefaultExt { get; set; }
        public string SuggestedFileName { get; set; }
        public string InitialDirectory { get; set; }
        public long OwnerHwnd { get; set; }
    }

    public class PickFolderRequest : BrokerRequest
    {
        public string Description { get; set; }
        public string InitialDirectory { get; set; }
        public long OwnerHwnd { get; set; }
    }

    /// <summary>
    /// Both decryption operations; OwnerHwnd is used only by the external one, which shows a window.
    /// </summary>
    public class DecryptRequest : BrokerRequest
    {
        public string UrlParameters { get; set; }
        public long OwnerHwnd { get; set; }
    }

    /// <summary>
    /// The broker's answer. Ok false carries the reason in Error.
    /// </summary>
    public class BrokerResponse
    {
        public bool Ok { get; set; }
        public string Error { get; set; }
        public string RequestId { get; set; }
        public string Op { get; set; }
    }

    /// <summary>
    /// Answer of the file and folder pickers; Cancelled when the user closed the dialog.
    /// </summary>
    public class PickPathResponse : BrokerResponse
    {
        public string Path { get; set; }
        public bool Cancelled { get; set; }
    }

    public class CheckUpdateResponse : BrokerResponse
    {
        public string Version { get; set; }
        public bool UpdateAvailable { get; set; }
    }

    public class DecryptResponse : BrokerResponse
    {
        public string Key { get; set; }
        public string Iv { get; set; }
    }
}
