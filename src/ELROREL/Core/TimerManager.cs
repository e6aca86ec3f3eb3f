/*
 * Keeps a list of timers and advances them only when its owner calls Update with the frame's
 * deltaTime. Any timer whose Tick reports Stop is dropped. Pause turns Update into a no-op without
 * touching the timers, and Play resumes them. Timers can be registered as ready objects or built
 * from a callback, an interval and a repeat count.
 */
using System;
using System.Collections.Generic;

namespace ELROREL.Core
{
    /// <summary>
    /// 计时器管理器
    /// </summary>
    public class TimerManager
    {
        private bool _isPause;
        private List<Timer> _timers;

        public TimerManager()
        {
            _isPause = false;
            _timers = new List<Timer>();
        }

        public int count
        {
            get
            {
                return _timers.Count;
            }
        }

        /// <summary>
        /// 注册计时器
        /// </summary>
        public Timer Regist(Timer timer)
        {
            // Duplicates are not checked, so a timer registered twice is ticked twice per Update.
            _timers.Add(timer);
            return timer;
        }

        public Timer Regist(Action<Timer> callback, float interval, int times, TimerStateType state = TimerStateType.Normal)
        {
            Timer timer = new Timer(callback, interval, times, state);
            _timers.Add(timer);
            return timer;
        }

        public Timer Regist(Action<Timer> callback, float interval)
        {
            // Shortcut for a one-shot timer: times is 1 and the state is Normal.
            return this.Regist(callback, interval, 1, TimerStateType.Normal);
        }

        /// <summary>
        /// 移除计时器
        /// </summary>
        public void Remove(Timer timer)
        {
            if (_timers.Contains(timer))
            {
                _timers.Remove(timer);
            }
        }

        public void Remove(Action<Timer> callback)
        {
            // Walking backwards keeps the indices valid after a removal, and every timer with a
            // matching callback is removed, not only the first.
            for (int idx = _timers.Count - 1; idx >= 0; idx--)
            {
                if (_timers[idx].callback == callback)
                {
                    _timers.Remove(_timers[idx]);
                }
            }
        }

        public void RemoveAll()
        {
            _timers.Clear();
        }

        public void Play()
        {
            _isPause = false;
        }

        public void Pause()
        {
            _isPause = true;
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="deltaTime">相隔时间</param>
        public void Update(float deltaTime)
        {
            // While paused the skipped deltaTime is dropped, not saved up for later.
            if (_isPause == true)
            {
                return;
            }

            // Iterates from the end so that removing a stopped timer does not skip the one after
            // it.
            for (int idx = _timers.Count - 1; idx >= 0; idx--)
            {
                if (_timers[idx].Tick(deltaTime) == TimerStateType.Stop)
                {
                    _timers.Remove(_timers[idx]);
                }
            }
        }
    }
}
