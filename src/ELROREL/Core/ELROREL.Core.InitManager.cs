/*
 * Bootstrap component that applies the inspector settings to Unity's logging, background running,
 * random seed, frame rate and screen sleep in Awake, then registers the sound and time managers
 * and initializes the helper singletons. After stayTime seconds it loads sceneName once.
 */
using ELROREL.Core.Helper;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
namespace ELROREL.Core
{
	[AddComponentMenu("ELROREL/Core/InitManager")]
	public class InitManager : MonoBehaviour
	{
		public bool enableLog = true;
		public bool runInBackground;
		public int targetFrameRate = 60;
		public int sleepTimeOut = -1;
		public bool enableAdsTestMode = true;
		public int effectAudioSourceNumber = 6;
		public float stayTime = 3f;
		public string sceneName = "login";
		/// <summary>
		/// Absolute Time.time at which the scene change is due, set in Start.
		/// </summary>
		private float _stayTime;
		private bool _isChangeScene;
		private void Awake()
		{
			Debug.Log("=====================InitManager Start=====================");
			this.setup();
			// LanguageHelper.GetString reads LocalDataHelper.Instance.data, so regist must call
			// ReadData before any string lookup happens.
			this.regist();
		}
		private void Start()
		{
			this._stayTime = Time.time + this.stayTime;
			this._isChangeScene = false;
		}
		private void Update()
		{
			// The flag stops LoadScene from being called again on later frames before the new
			// scene replaces this one.
			if (!this._isChangeScene && this._stayTime <= Time.time)
			{
				this._isChangeScene = true;
				SceneManager.LoadScene(this.sceneName);
			}
		}
		private void setup()
		{
			Debug.logger.logEnabled = this.enableLog;
			Application.runInBackground = this.runInBackground;
			// DateTime.Now.Ticks is a long, and the cast keeps only its low 32 bits as the seed.
			UnityEngine.Random.InitState((int)DateTime.Now.Ticks);
			Application.targetFrameRate = this.targetFrameRate;
			Screen.sleepTimeout = this.sleepTimeOut;
		}
		private void regist()
		{
			TimeManager.Regist();
			SoundManager.Regist(this.effectAudioSourceNumber);
			LocalDataHelper.Instance.ReadData();
			LanguageHelper.Instance.Init();
			AdsHelper.Instance.Init(this.enableAdsTestMode);
			SocialHelper.Instance.Init(this.enableLog);
			BadWordFilterHelper.Instance.Init();
			NicknameHelper.Instance.Init();
			PurchaseHelper.Instance.Init();
		}
		private void OnDestroy()
		{
			Debug.Log("=====================InitManager Complete=====================");
		}
	}
}
