/*
 * Two table-of-contents kinds that add nothing and differ only by type.
 */
using System;

namespace Diag.Document
{
    [Serializable]
    public sealed class Summary : TableOfContent
    {
    }

    [Serializable]
    public sealed class SummaryOks : TableOfContent
    {
    }
}
