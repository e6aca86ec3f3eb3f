/*
 * Component on the shared manager object that owns a TimerManager and advances it every frame.
 * Instance registers the component on first use.
 */
using UnityEngine;

namespace ELROREL.Core
{
	public class TimeManager : MonoBehaviour
	{
		private static TimeManager _Instance;
		public TimerManager timerManager;
		public static TimeManager Instance
		{
			get
			{
				if (TimeManager._Instance == null)
				{
					TimeManager.Regist();
				}
				return TimeManager._Instance;
			}
		}
		public static void Regist()
		{
			TimeManager._Instance = ManagerHolder.ManagerObject.AddComponent<TimeManager>();
		}
		private void Awake()
		{
			this.timerManager = new TimerManager();
		}
		private void Update()
		{
			// Unscaled delta time keeps timers advancing when Time.timeScale is changed, including
			// when it is zero.
			this.timerManager.Update(Time.unscaledDeltaTime);
		}
	}
}
