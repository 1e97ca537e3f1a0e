/*
 * A non-generic enumerable contract plus a generic one with a settable List<T>, so callers can
 * enumerate lists without knowing T.
 */
using System.Collections;
using System.Collections.Generic;

namespace Diag.Telemetry
{
    public interface IJsonList
    {
        IEnumerator GetEnumerator();
    }

    public interface IJsonList<T> : IJsonList
    {
        List<T> List { get; set; }
    }
}
