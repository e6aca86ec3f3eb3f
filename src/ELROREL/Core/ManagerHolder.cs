/*
 * Lazily creates a single "[Manager]" GameObject that survives scene loads, and gives static
 * shortcuts to the Instance properties of the time, sound and UI managers.
 */
using UnityEngine;

namespace ELROREL.Core
{
    public class ManagerHolder
    {
        private static GameObject _ManagerObject;

        public static GameObject ManagerObject
        {
            get
            {
                // Unity's null check is also true once the object has been destroyed, so a fresh
                // one is created then.
                if (_ManagerObject == null)
                {
                    _ManagerObject = new GameObject("[Manager]");
                    GameObject.DontDestroyOnLoad(_ManagerObject);
                }
                return _ManagerObject;
            }
        }

        public static TimeManager GetTimeManager
        {
            get
            {
                return TimeManager.Instance;
            }
        }
        public static SoundManager GetSoundManager
        {
            get
            {
                return SoundManager.Instance;
            }
        }
        public static UIManager GetUIManager
		{
            get
            {
                // Stays null until a UIManager component has run its Awake.
                return UIManager.Instance;
            }
        }
    }
}
