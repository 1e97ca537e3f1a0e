/*
 * Describes one ETW trace provider: its display name, its GUID and whether it is selected; the
 * string constructor parses the GUID, and Clone copies all three values.
 */
using System;
using Diag.Lib;

namespace Diag.Collect.Win.Lib
{
    public class EtwGuid
    {
        public bool IsSelected { get; set; }
        public string Name { get; set; }
        public Guid Guid { get; set; }

        public EtwGuid()
        {
        }

        public EtwGuid(bool isSelected, string name, string guid)
        {
            IsSelected = isSelected;
            Name = name;

            // A GUID string that cannot be parsed is logged and sent to telemetry with the name
            // and text, but construction still succeeds and Guid keeps its default empty value.
            try
            {
                Guid = new Guid(guid);
            }
            catch (Exception e)
            {
                var m = "name: '" + name + "', guid: '" + guid + "'";
                LogFile.Current.Write(e, m);
                e.SendTelemetry(new ObjectName().FullName, m);
            }
        }

        public EtwGuid Clone()
        {
            return new EtwGuid()
            {
                IsSelected = IsSelected,
                Name = Name,
                Guid = Guid
            };
        }
    }
}
