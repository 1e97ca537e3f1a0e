/*
 * Captures a type's full name and, with the parameterless constructor, the name of the method that
 * called it; FullName joins the two with a dot.
 */
using System.Diagnostics;
using System.Reflection;

namespace Diag.Lib
{
    public class ObjectName
    {
        public string Namespace { get; }
        /// <summary>
        /// An empty Method leaves just Namespace, and a Method already starting with a dot gets no
        /// second one. For example, "A.B" and "Run" give "A.B.Run".
        /// </summary>
        public string FullName => Namespace + (Method.IsNullOrEmpty() ? string.Empty :
            Method.StartsWith(".") ? Method : "." + Method);
        public string Method;

        public ObjectName()
        {
            // Frame 1 is the method that called this constructor, so the constructor must be
            // called directly from the method to be named.
            MethodBase currentMethodBase = new StackFrame(1).GetMethod()!;
            Namespace = currentMethodBase.ReflectedType?.FullName!;
            Method = currentMethodBase.Name!;
        }

        public ObjectName(object objectForNameSpace)
        {
            if (objectForNameSpace == null)
            {
                // A null argument gives the fixed text "NULL Object" and leaves Method unset.
                Namespace = "NULL Object";
                return;
            }
            Namespace = objectForNameSpace.GetType().FullName!;
        }
    }
}
