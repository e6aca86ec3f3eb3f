/*
 * Init loads a comma-separated list of names from the "nickname" resource. The other methods
 * return random entries from it, optionally skipping given names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ELROREL.Core.Helper
{
	public class NicknameHelper
	{
		private static NicknameHelper _Instance;
		private string[] _nicknames;
		public static NicknameHelper Instance
		{
			get
			{
				if (NicknameHelper._Instance == null)
				{
					NicknameHelper._Instance = new NicknameHelper();
				}
				return NicknameHelper._Instance;
			}
		}
		private NicknameHelper()
		{
		}
		public void Init()
		{
			Debug.Log("[NicknameHelper]:Init");
			this._nicknames = Resources.Load<TextAsset>("nickname").text.Split(new char[]
			{
				','
			});
		}
		public string GetRandomNickname()
		{
			// Random.Range with int arguments excludes the upper bound, so any index from 0 to
			// Length-1 can be picked.
			return this._nicknames[UnityEngine.Random.Range(0, this._nicknames.Length)];
		}
		public string GetRandomNickname(string[] exclude)
		{
			List<string> list = new List<string>(this._nicknames);
			for (int i = 0; i < exclude.Length; i++)
			{
				if (list.Contains(exclude[i]))
				{
					// Remove deletes one occurrence per excluded name. If nothing remains,
					// Random.Range returns 0 and list[0] throws.
					list.Remove(exclude[i]);
				}
			}
			return list[UnityEngine.Random.Range(0, list.Count)];
		}
	}
}
