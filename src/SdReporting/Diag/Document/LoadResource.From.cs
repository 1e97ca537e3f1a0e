using Diag.Database;

namespace Diag.Document
{
    public sealed partial class LoadResource
    {
        /// <summary>
        /// Loads File, an embedded resource of Dll (or a XAML file on disk when no Dll is given),
        /// and adds what it holds to this element and sdDoc.
        /// </summary>
        public void From(IDbFile dbFile, SdDoc sdDoc)
        {
            var loaded = string.IsNullOrEmpty(Dll) ? Lib.Resource.Load<object>(File) : Lib.Resource.Load<object>(Dll, File);
            Add(dbFile, sdDoc, loaded);
        }
    }
}
