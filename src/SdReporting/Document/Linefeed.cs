/*
 * Element standing for a run of blank lines.
 */
using System;
using System.Text;

namespace Diag.Document
{
    [Serializable]
    public class Linefeed : Element
    {
        public Linefeed()
        {
            Number = 1;
        }

        public int Number { get; set; }

        public override string ToString()
        {
            var retval = new StringBuilder();
            // Number 3 yields three line terminators; zero or a negative value yields an empty
            // string.
            for (var i = 0; i < Number; ++i)
                retval.AppendLine();
            return retval.ToString();
        }
    }
}
