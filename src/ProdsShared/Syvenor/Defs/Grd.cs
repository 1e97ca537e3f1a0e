/*
 * Holds the SHA1 and SHA256 values a grd file lists for one file name.
 */
namespace Diag.Collect.Products.Shared.Syvenor.Defs
{
    internal class Grd
    {
        public string Name { get; set; }
        public string Sha1 { get; set; }
        public string Sha256 { get; set; }

        public Grd(string name)
        {
            Name = name;
        }
    }
}
