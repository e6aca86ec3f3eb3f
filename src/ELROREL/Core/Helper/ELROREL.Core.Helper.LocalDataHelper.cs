/*
 * Persists player settings and progress as one LocalData object, serialized with JsonUtility and
 * stored as a single PlayerPrefs string. ReadData must run before data is used, because data is
 * null until then. WriteData saves the whole object back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ELROREL.Core.Helper
{
	[Serializable]
	public class LocalData
	{
		/// <summary>
		/// 0 means not yet chosen; ReadData then picks 2 or 1 from the system language, and
		/// LanguageHelper treats 1 and below as untranslated.
		/// </summary>
		public int language;
		public bool isEnableListener;
		public string nickname;
		public List<int> ownRoleIDList;
		public int selectRoleID;
		public int playTimes;
		public int bestKill;
		public int bestLifeTime;
		public long nextSignInTime;
		public LocalData()
		{
			this.language = 0;
			this.isEnableListener = true;
			this.nickname = string.Empty;
			this.ownRoleIDList = new List<int>();
			// A new player owns role 0 and has it selected.
			this.ownRoleIDList.Add(0);
			this.selectRoleID = 0;
			this.playTimes = 0;
			this.bestKill = 0;
			this.bestLifeTime = 0;
			this.nextSignInTime = 0L;
		}
		public void Check()
		{
		}
	}
	public class LocalDataHelper
	{
		public const string DATA_KEY = "WQGAMEDATA";
		private static LocalDataHelper _Instance;
		private LocalData _data;
		public static LocalDataHelper Instance
		{
			get
			{
				if (LocalDataHelper._Instance == null)
				{
					LocalDataHelper._Instance = new LocalDataHelper();
				}
				return LocalDataHelper._Instance;
			}
		}
		public LocalData data
		{
			get
			{
				return this._data;
			}
		}
		private LocalDataHelper()
		{
		}
		public void ReadData()
		{
			Debug.Log("[LocalDataHelper]:ReadData");
			// Defaults are created first, so a missing key, an empty string or JSON that fails to
			// parse all leave the default data in place.
			this._data = new LocalData();
			string json = PlayerPrefs.GetString(DATA_KEY);
			Debug.Log("[LocalDataHelper]:" + json);
			if (!string.IsNullOrEmpty(json))
			{
				try
				{
					this._data = JsonUtility.FromJson<LocalData>(json);
				}
				catch (Exception ex)
				{
					Debug.LogWarning("[LocalDataHelper]:ReadError>>>" + ex.Message);
				}
			}
			if (this._data.language == 0)
			{
				// Example: a device set to Traditional Chinese gets 2, and any other system
				// language gets 1.
				this._data.language = ((Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional || Application.systemLanguage == SystemLanguage.Chinese) ? 2 : 1);
			}
			Debug.Log("[LocalDataHelper]:ReadComplete");
		}
		public void WriteData()
		{
			Debug.Log("[LocalDataHelper]:WriteData");
			if (this._data != null)
			{
				try
				{
					// The whole object is rewritten on every call, and Save writes PlayerPrefs to
					// disk right away.
					string value = JsonUtility.ToJson(this._data);
					PlayerPrefs.SetString(DATA_KEY, value);
					PlayerPrefs.Save();
					Debug.Log("[LocalDataHelper]:" + value);
				}
				catch (Exception ex)
				{
					Debug.LogWarning("[LocalDataHelper]:WriteError>>>" + ex.Message);
				}
			}
			else
			{
				Debug.Log("[LocalDataHelper]:Data is null");
			}
			Debug.Log("[LocalDataHelper]:WriteComplete");
		}
	}
}
