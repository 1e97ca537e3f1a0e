// Missing piece: schema element LuContentSourceInfo, held by LinuxLuPolicy.LuContentSourceInfo; LuConfig.LuContentSourceInfo; MacLuPolicy.LuContentSourceInfo.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class LuContentSourceInfo : Schema
    {
    }
}
