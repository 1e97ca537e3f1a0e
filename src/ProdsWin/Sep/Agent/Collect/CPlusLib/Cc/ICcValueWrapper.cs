/*
 * A disposable result that exposes a success flag and an error string.
 */
using System;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Cc {
    public interface ICcValueWrapper : IDisposable {
        string Error { get; }
        bool IsOk { get; }
    }
}
