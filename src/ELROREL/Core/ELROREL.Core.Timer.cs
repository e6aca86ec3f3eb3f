/*
 * Countdown that fires callback every interval seconds while state is Normal, driven by repeated
 * Tick calls; times limits how many firings remain.
 */
using System;
using UnityEngine;

namespace ELROREL.Core
{
	public class Timer
	{
		public TimerStateType state;
		public int times;
		public float interval;
		public Action<Timer> callback;
		private float _timer;
		public Timer(Action<Timer> callback, float interval, int times, TimerStateType state = TimerStateType.Normal)
		{
			this.callback = callback;
			this.interval = interval;
			this.times = times;
			this.state = state;
			this._timer = 0f;
		}
		public TimerStateType Tick(float deltaTime)
		{
			if (this.state == TimerStateType.Normal)
			{
				// A negative times never reaches zero, so the timer repeats forever. Zero switches
				// it to Stop on the next Tick, one tick after the last firing.
				if (this.times != 0)
				{
					this._timer += deltaTime;
					if (this._timer >= this.interval)
					{
						// Resetting to zero drops any overshoot. With interval 1 and ticks of 0.6,
						// it fires at 1.2 and restarts from 0, not 0.2.
						this._timer = 0f;
						if (this.times > 0)
						{
							this.times--;
						}
						if (this.callback != null)
						{
							this.callback(this);
						}
					}
				}
				else
				{
					this.state = TimerStateType.Stop;
				}
			}
			return this.state;
		}
	}
}
