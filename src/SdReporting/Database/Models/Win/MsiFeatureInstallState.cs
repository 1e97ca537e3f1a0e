namespace Diag.Database.Models.Win
{
    /// <summary>
    /// Install state of an MSI feature. Error marks a state that could not be read, not a state
    /// reported by the installer.
    /// </summary>
    public enum MsiFeatureInstallState
    {
        /// <summary>
        /// The feature's component that controls the feature's state is not installed.
        /// </summary>
        NotInstalled = 0,

        /// <summary>
        /// The feature's components are installed locally.
        /// </summary>
        Installed = 1,

        /// <summary>
        /// Some of the feature's components are advertised or missing and some are installed locally.
        /// </summary>
        PartiallyInstalled = 2,

        /// <summary>
        /// The feature is advertised. 
        /// </summary>
        Indeterminate = 3,

        /// <summary>
        /// Failed to get feature's state.
        /// </summary>
        Error = 4
    }
}
