/*
 * Holds one open handle's id, the id of the process that owns it, its object type and its name,
 * and formats them as one pipe-separated line.
 */
using System;
using static Diag.Database.Models.Win.WinProcessFileOpen.Enums;

namespace Diag.Collect.Win.Api
{
    class OpenedObject
    {
        public int HandleID { get; set; }
        public int OwnerID { get; set; }
        public ObjectType Type { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
            return $"{HandleID} | {OwnerID} | {Type} | {Name} ";
        }
    }
}
