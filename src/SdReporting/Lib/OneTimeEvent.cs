/*
 * An event that fires at most once and remembers its sender and arguments. Fire and Subscribe
 * share a lock, so a handler is either registered before firing and called by Fire, or called
 * directly by Subscribe afterwards. Wait uses this to block, optionally with a timeout, until the
 * event has fired.
 */
using System;
using System.Threading;

namespace Diag.Lib
{
using System.Threading;

public class OneTimeEvent : OneTimeEvent<EventArgs> { }

public class OneTimeEvent<T>
{
  /// <summary>
  /// Being static, this lock is shared by every instance with the same T, not held per instance.
  /// </summary>
  private static readonly object _mutex = new object();

  private volatile bool _fired;
  private object _sender;
  private T _eventargs;
  public delegate void OneTimeEventHandler(object sender, T eventargs);
  private event OneTimeEventHandler _event;

  protected OneTimeEvent() { }

  public void Subscribe(OneTimeEventHandler fn)
  {
    lock (_mutex)
    {
      if (!_fired) { _event += fn; return; }
    }
    // Runs outside the lock, using the values Fire stored before it set _fired.
    fn(_sender, _eventargs);
  }

  public void Unsubscribe(OneTimeEventHandler fn) { _event -= fn; }

  public void Wait()
  {
    using (var evt = new ManualResetEvent(false))
    {
      OneTimeEventHandler fn = (s, e) => evt.Set();
      Subscribe(fn);
      try { evt.WaitOne(); }
      finally { Unsubscribe(fn); }
    }
  }

  public bool Wait(int ms_timeout)
  {
    using (var evt = new ManualResetEvent(false))
    {
      // Fire may call the handler after a timed-out Wait has disposed the event, so the
      // ObjectDisposedException from Set is ignored.
      OneTimeEventHandler fn = (s, e) => { try { evt.Set(); } catch (ObjectDisposedException) { } };
      Subscribe(fn);
      try { return evt.WaitOne(ms_timeout); }
      finally { Unsubscribe(fn); }
    }
  }

  public void Fire(object sender, T eventargs)
  {
    lock (_mutex)
    {
      if (_fired) return;
      _sender = sender;
      _eventargs = eventargs;
      _fired = true;
    }

    // Handlers run outside the lock, so a handler may subscribe or call Fire again without
    // deadlocking; a second Fire just returns.
    _event?.Invoke(sender, eventargs);
  }
}
}
