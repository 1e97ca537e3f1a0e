/*
 * A Realm-persisted object holding four text fields, whose properties choose their storage by
 * whether the instance is attached to a realm. While unmanaged, each setter writes its private
 * backing field and raises PropertyChanged itself. Once managed, getters and setters go through
 * GetValue and SetValue by property name, and the backing fields are no longer read.
 */
using Realms;

namespace Diag.Database.Models.Dlp
{
    /// <summary>
    /// PreserveAttribute(true, false) keeps all members from being stripped by the linker, which
    /// matters because Realm reaches these properties by name at run time.
    /// </summary>
    [Realms.PreserveAttribute(true, false)]
    public sealed class DlpEnforcePsIDMInformation : RealmObject
    {
        private string _name;
        /// <summary>
        /// DoNotNotify stops the PropertyChanged weaver from injecting its own notification, since
        /// the unmanaged branch below already raises it.
        /// </summary>
        [PropertyChanged.DoNotNotify]
        [Realms.WovenPropertyAttribute()]
        [Realms.PreserveAttribute()]
        public string Name
        {
            // The string key must equal the persisted property name; renaming the C# property
            // alone leaves the key pointing at the old name.
            get => IsManaged ? (string)GetValue("Name") : this._name;
            set
            {
                if (!IsManaged)
                {
                    _name = value;
                    RaisePropertyChanged("Name");
                    return;
                }
                SetValue("Name", value);
            }
        }
        private string _sourceLocation;
        [PropertyChanged.DoNotNotify]
        [Realms.WovenPropertyAttribute()]
        [Realms.PreserveAttribute()]
        public string SourceLocation
        {
            get => IsManaged ? (string)GetValue("SourceLocation") : this._sourceLocation;
            set
            {
                if (!IsManaged)
                {
                    _sourceLocation = value;
                    RaisePropertyChanged("SourceLocation");
                    return;
                }
                SetValue("SourceLocation", value);
            }
        }

        private string _sourceFiles;
        [PropertyChanged.DoNotNotify]
        [Realms.WovenPropertyAttribute()]
        [Realms.PreserveAttribute()]
        public string SourceFiles
        {
            get => IsManaged ? (string)GetValue("SourceFiles") : this._sourceFiles;
            set
            {
                if (!IsManaged)
                {
                    _sourceFiles = value;
                    RaisePropertyChanged("SourceFiles");
                    return;
                }
                SetValue("SourceFiles", value);
            }
        }

        private string _fileType;
        [PropertyChanged.DoNotNotify]
        [Realms.WovenPropertyAttribute()]
        [Realms.PreserveAttribute()]
        public string FileType
        {
            get => IsManaged ? (string)GetValue("FileType") : this._fileType;
            set
            {
                if (!IsManaged)
                {
                    _fileType = value;
                    RaisePropertyChanged("FileType");
                    return;
                }
                SetValue("FileType", value);
            }
        }
    }
}
