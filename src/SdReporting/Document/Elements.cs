using System.Collections.Generic;
using System.Linq;

namespace Diag.Document
{
    /*
    * Elements in this file define a mapping from .Net object to a Word document object
    **/

    public class Elements : Element
    {
        /// <summary>
        /// This class does not override GetChildren, so these items are not reached by Find or
        /// FindTop.
        /// </summary>
        public List<Element> Items { get; set; }

        public Elements() => Items = new List<Element>();
    }
}
