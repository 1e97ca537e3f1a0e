/*
 * Text that also carries LinkToId, the id of the item it points to.
 */
using System;

namespace Diag.Document
{
    [Serializable]
    public sealed class Link : Text
    {
        public Link() { }
        public Link(string linkToId, string text) : base(text)
        {
            this.LinkToId = linkToId;
        }

        public string LinkToId { get; set; }
    }
}
