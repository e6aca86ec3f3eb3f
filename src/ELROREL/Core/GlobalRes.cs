/*
 * Scene component that exposes inspector-assigned assets and settings through a static Instance.
 * Instance is set in Awake and the object is kept across scene loads; before that Awake runs,
 * Instance is null. Each lookup scans its array linearly and returns the first match, or null.
 */
using UnityEngine;
using System;
using Assets.Game.Scripts.Model;

namespace ELROREL.Core
{
	[AddComponentMenu("ELROREL/Core/GlobalRes")]
	public class GlobalRes : UnityEngine.MonoBehaviour
	{
		private static GlobalRes _Instance;
		public RoleModel[] RoleModelList;
		public GameObject Tombstone;
		public GameObject Buff_Invincible;
		public AudioClip[] AudioClipList;
		public string GameVersion = "1.0";
		public string IOS_LeaderBoard_Kill = string.Empty;
		public string IOS_LeaderBoard_LifeTime = string.Empty;
		public static GlobalRes Instance
		{
			get
			{
				return GlobalRes._Instance;
			}
		}
		private void Awake()
		{
			// A second GlobalRes that wakes later replaces the stored instance.
			GlobalRes._Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		public RoleModel GetRoleModel(int id)
		{
			for (int i = 0; i < this.RoleModelList.Length; i++)
			{
				if (this.RoleModelList[i].id == id)
				{
					return this.RoleModelList[i];
				}
			}
			return null;
		}
		public RoleModel GetRoleModel(string productID)
		{
			for (int i = 0; i < this.RoleModelList.Length; i++)
			{
				if (this.RoleModelList[i].productID == productID)
				{
					return this.RoleModelList[i];
				}
			}
			return null;
		}
		public AudioClip GetAudioClip(string audioName)
		{
			for (int i = 0; i < this.AudioClipList.Length; i++)
			{
				// Matching uses the clip asset's name with exact, case-sensitive string equality.
				if (this.AudioClipList[i].name.Equals(audioName))
				{
					return this.AudioClipList[i];
				}
			}
			return null;
		}
	}
}
