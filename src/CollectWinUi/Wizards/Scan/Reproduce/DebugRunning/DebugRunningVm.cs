/*
 * Counts down the time set for reproducing the problem and moves the wizard to disabling when the
 * time runs out. The countdown is set up only when the timer options are visible and set to count
 * until a time. A one-second DispatcherTimer redraws the time, and a Stopwatch measures only the
 * time that was not paused. Pausing stops just the stopwatch, so ticks go on but the shown time
 * freezes. A pause can come from the user's command or from callers of CountDownTimer.
 */
using System;
using System.Reactive;
using DynamicData;
using ReactiveUI;
using System.Windows.Threading;
using ReactiveUI.Fody.Helpers;
using System.Diagnostics;
using System.Reactive.Disposables;
using Diag.Collect.LogProd;

namespace Diag.Collect.Win.Ui.Wizards.Scan.Reproduce.DebugRunning
{
    public class DebugRunningVm : Diag.Ui.ViewModel
    {
        TimeSpan remainingTime;
        DispatcherTimer timer = new DispatcherTimer();
        Stopwatch stopWatch = new Stopwatch();
        bool _isPaused;
        bool _isUserPaused;
        ReproduceVm _reproduceVm;
        TimerOptions _timerOptions;
        DateTime _started;
        bool _isTimerDone;
        [Reactive] public string Timer { get; set; }
        [Reactive] public string PauseResumeLabel { get; set; }
        public bool IsTimerVisible => _timerOptions.IsVisible;
        public ReactiveCommand<Unit, Unit> PauseResumeCmd { get; set; }

        public DebugRunningVm(ReproduceVm reproduceVm, TimerOptions timerOptions)
        {
            _reproduceVm = reproduceVm;
            _timerOptions = timerOptions;
            if(_timerOptions.IsVisible && _timerOptions.IsUntilTimer)
            {
                SetPauseResumeLabel();
                // UntilTimer is in minutes; for example, 90 gives 1:30:00.
                remainingTime = new TimeSpan(0, _timerOptions.UntilTimer, 0);
                timer.Tick += TimerTick;
                timer.Interval = new TimeSpan(0, 0, 0, 1);
                stopWatch.Start();
                timer.Start();
                // An immediate tick fills Timer before the first second has passed.
                TimerTick(null, null);
            }
        }

        protected override void OnActivated(CompositeDisposable disposables)
        {
            PauseResumeCmd = ReactiveCommand.Create<Unit>(p =>
            {
                // Toggles the pause: while paused, the command resumes, and otherwise it pauses.
                _isUserPaused = !_isPaused;
                CountDownTimer(_isUserPaused);
            }).DisposeWith(disposables);
        }

        public void CountDownTimer(bool isPaused)
        {
            // A pause the user chose outlasts the pause held around a dialog.
            _isPaused = isPaused || _isUserPaused;
            SetPauseResumeLabel();
            if (_isPaused)
            {
                stopWatch.Stop();
                return;
            }
            else
            {
                stopWatch.Start();
                timer.Start();
            }
        }

        void SetPauseResumeLabel()
        {
            PauseResumeLabel = _isPaused ? "Resume" : "Pause";
        }

        void TimerTick(object sender, EventArgs e)
        {
            var elapsedTime = stopWatch.Elapsed;
            // The countdown ends only when the hours, minutes and seconds are all zero or less.
            // With 0.4 s left, every part is 0, so it stops when less than a whole second remains.
            if ((remainingTime - elapsedTime).Hours <= 0)
            {
                if ((remainingTime - elapsedTime).Minutes <= 0)
                {
                    if ((remainingTime - elapsedTime).Seconds <= 0)
                    {
                        Stop();
                        _reproduceVm.MoveToDisabling();
                    }
                }
            }
            // The display changes only while the stopwatch runs, so a paused countdown keeps
            // showing its last value.
            if (stopWatch.IsRunning)
                Timer = string.Format("{0:00}:{1:00}:{2:00}", (remainingTime - elapsedTime).Hours, (remainingTime - elapsedTime).Minutes, (remainingTime - elapsedTime).Seconds);
        }

        public void Stop()
        {
            stopWatch.Stop();
            timer.Stop();
        }
    }
}
