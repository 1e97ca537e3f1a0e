/*
 * Holds one Oracle initialization parameter and its value, both as text, in a Realm object built
 * from a matching cache class. Create copies Parameter and Value into a new unmanaged object. That
 * object's accessors use backing fields and raise PropertyChanged until a realm takes ownership,
 * after which GetValue and SetValue take over.
 */
using Realms;

namespace Diag.Database.Models.Dlp
{
    public sealed class DlpEnforcePsOracleInitParameterCache : IRealmObjectCache
    {
        public string Parameter { get; set; }
        public string Value { get; set; }

        public RealmObject Create()
        {
            return new DlpEnforcePsOracleInitParameter
            {
                Parameter = Parameter,
                Value = Value
            };
        }
    }

    [Realms.PreserveAttribute(true, false)]
    public sealed class DlpEnforcePsOracleInitParameter : RealmObject
    {
        private string _parameter;
        [PropertyChanged.DoNotNotify]
        [Realms.WovenPropertyAttribute()]
        [Realms.PreserveAttribute()]
        public string Parameter
        {
            get => IsManaged ? (string)GetValue("Parameter") : this._parameter;
            set
            {
                if (!IsManaged)
                {
                    _parameter = value;
                    RaisePropertyChanged("Parameter");
                    return;
                }
                SetValue("Parameter", value);
            }
        }

        private string _value;
        [PropertyChanged.DoNotNotify]
        [Realms.WovenPropertyAttribute()]
        [Realms.PreserveAttribute()]
        public string Value
        {
            get => IsManaged ? (string)GetValue("Value") : this._value;
            set
            {
                if (!IsManaged)
                {
                    // Inside this setter, _value is the backing field and value is the incoming
                    // argument; the underscore is all that separates them.
                    _value = value;
                    RaisePropertyChanged("Value");
                    return;
                }
                SetValue("Value", value);
            }
        }
    }
}
