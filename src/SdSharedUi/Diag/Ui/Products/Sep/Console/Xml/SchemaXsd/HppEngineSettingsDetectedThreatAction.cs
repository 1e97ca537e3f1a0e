// Missing piece: schema enumeration HppEngineSettingsDetectedThreatAction, the value type of HppEngineSettings.DetectedThreatAction (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum HppEngineSettingsDetectedThreatAction
    {
    }
}
