/*
 * Tracks progress, elapsed time and cancellation for one running command and exposes them as
 * ReactiveUI properties for display. It combines two tokens: its own source, cancelled by the UI
 * command or on a scan error, and an outer token from the caller. StartTimer sets Started and
 * polls every two seconds to refresh Secs and Collected, allow cancelling after 90 seconds and
 * react to ScanError. StopTimer fixes the final times and stops polling. Worker threads update the
 * counters with Interlocked, and the reactive properties are refreshed from those counters.
 */
using Diag.Lib;
using ReactiveUI;
using System;
using System.Reactive;
using System.Threading;
using System.Reactive.Linq;

namespace Diag.Script
{
  public class Message : ReactiveObject, IMessage, ICancelable, IDisposable
  {
    /// <summary>
    /// Starting at int.MinValue makes the first Id int.MinValue + 1.
    /// </summary>
    private static volatile int _id = int.MinValue;
    private IObservable<long> _timer;
    private IDisposable _timerSubscription;
    /// <summary>
    /// Only copied to Collected on a timer tick, so Collected can lag by up to two seconds.
    /// </summary>
    private volatile int _collected;
    private volatile int _written;
    private CancellationTokenSource _tokenSource;
    private readonly CancellationToken _tokenCancellation;
    private readonly CancellationToken _tokenAllCancellation;
    private readonly ObservableAsPropertyHelper<bool> _isIndeterminate;

    [ReactiveUI.Fody.Helpers.Reactive] public bool IsScanError { get; set; } = false;

    [ReactiveUI.Fody.Helpers.Reactive]
    public string Title { get; private set; }

    [ReactiveUI.Fody.Helpers.Reactive]
    public int Secs { get; private set; }
    /// <summary>
    /// Set only by StopTimer; it stays 0 while the timer runs.
    /// </summary>
    public long SecsLong { get; private set; }

    [ReactiveUI.Fody.Helpers.Reactive]
    public int Written { get; private set; }

    [ReactiveUI.Fody.Helpers.Reactive]
    public int TotalToCollect { get; set; }

    [ReactiveUI.Fody.Helpers.Reactive]
    public int Collected { get; set; }

    /// <summary>
    /// True whenever TotalToCollect is 0, meaning the total is not known.
    /// </summary>
    public bool IsIndeterminate { get => _isIndeterminate.Value; }

    [ReactiveUI.Fody.Helpers.Reactive] public bool IsCanceled { get; set; } = false;
    [ReactiveUI.Fody.Helpers.Reactive] public bool IsCancelable { get; set; } = false;
    public DateTimeOffset Started { get; set; }
    public ReactiveCommand<Unit, Unit> UiCancelCmd { get; private set; }
    public int Id { get; } = Interlocked.Increment(ref _id);

    public CancellationToken CancellationToken { get => _tokenCancellation; }
    /// <summary>
    /// Each read creates a new linked source that cancels when either token does; the caller owns
    /// it and must dispose it.
    /// </summary>
    public CancellationTokenSource CreateCombinedTokenSource
      => CancellationTokenSource.CreateLinkedTokenSource(CancellationToken, _tokenAllCancellation);
    

    public Message(string title, CancellationToken cancellationToken)
    {
      this.Title = title ?? string.Empty;
      _tokenSource = new CancellationTokenSource();
      _tokenCancellation = _tokenSource.Token;
      _tokenAllCancellation = cancellationToken;

      _isIndeterminate = this
        .WhenAnyValue(x => x.TotalToCollect)
        .Select(p => p == 0)
      .ToProperty(this, x => x.IsIndeterminate, initialValue: false);
    }

    public void StartTimer()
    {
      UiCancelCmd = ReactiveCommand.Create(CancelCmd);
      this.Started = DateTimeOffset.Now;
      _timer = Observable.Interval(TimeSpan.FromMilliseconds(2000));
      // Disposing any earlier subscription keeps a second StartTimer from producing two tick
      // streams.
      _timerSubscription?.Dispose();
      _timerSubscription = _timer.Subscribe((p) => {
        this.Secs = (int)(DateTimeOffset.Now - Started).TotalSeconds;
        this.Collected = _collected;
        // Example: the tick at 92 seconds enables cancelling; before 90 seconds the UI cannot
        // cancel.
        if (IsCancelable == false && Secs > 90) IsCancelable = true; // Prevent canceling in the beginning
        
        if (ScanError.IsError) {
          IsScanError = true;
          // IsCanceled is set first so a scan error is handled once; this message's token is then
          // cancelled so the running work stops.
          if (IsCanceled == false) {
            IsCanceled = true;
            _tokenSource?.Cancel();
          }
        }
      });
    }
    public void StopTimer()
    {
      // Secs truncates to whole seconds; SecsLong holds the same value as a long.
      this.Secs = (int)(DateTimeOffset.Now - Started).TotalSeconds;
      this.SecsLong = (long)(DateTimeOffset.Now - Started).TotalSeconds;
      UiCancelCmd = null;
      _timerSubscription?.Dispose();
      _timerSubscription = null;
      _timer = null;
    }

    public void AddToCollected(int count) { Interlocked.Add(ref _collected, count); }
    /// <summary>
    /// Written is refreshed immediately, unlike Collected, which waits for the timer.
    /// </summary>
    public void AddToWritten(int count) { Interlocked.Add(ref _written, count); this.Written = _written; }
    public void SetWritten(int count) { Interlocked.Exchange(ref _written, count); this.Written = _written; }
    public void SetTitle(string title) { Title = title; }

    /// <summary>
    /// The outer token is checked first, so when both are cancelled the exception carries the outer
    /// token.
    /// </summary>
    public void CheckCancellation()
    {
      if (_tokenAllCancellation.IsCancellationRequested) {
        IsCanceled = true;
        _tokenAllCancellation.ThrowIfCancellationRequested();
      }
      if (CancellationToken.IsCancellationRequested) {
        IsCanceled = true;
        CancellationToken.ThrowIfCancellationRequested();
      }
    }

    #region IDisposable
    public void Dispose()
    {
      // A second Dispose does nothing.
      if (_hasResource == false) return;

      _tokenSource?.Dispose();
      _tokenSource = null;

      _hasResource = false;
    }

    private bool _hasResource = true;

    private void CancelCmd()
    {
      if(this.CancellationToken.IsCancellationRequested == false) {
        IsCanceled = true;
        _tokenSource.Cancel();
      }
    }

    #endregion
  }
}
