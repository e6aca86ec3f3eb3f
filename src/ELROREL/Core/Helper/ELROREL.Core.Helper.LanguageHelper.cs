/*
 * Init loads "key|value" lines from the "language" text resource into a dictionary. GetString
 * translates keys only when the saved language setting is above 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
namespace ELROREL.Core.Helper
{
	public class LanguageHelper
	{
		private static LanguageHelper _Instance;
		private Dictionary<string, string> _multiLanguagePack = new Dictionary<string, string>();
		public static LanguageHelper Instance
		{
			get
			{
				if (LanguageHelper._Instance == null)
				{
					LanguageHelper._Instance = new LanguageHelper();
				}
				return LanguageHelper._Instance;
			}
		}
		private LanguageHelper()
		{
		}
		public void Init()
		{
			Debug.Log("[LanguageHelper]:Init");
			this._multiLanguagePack.Clear();
			TextAsset textAsset = Resources.Load<TextAsset>("language");
			using (MemoryStream memoryStream = new MemoryStream(textAsset.bytes))
			{
				StreamReader streamReader = new StreamReader(memoryStream, Encoding.UTF8);
				string line;
				while ((line = streamReader.ReadLine()) != null)
				{
					string[] pair = line.Split(new char[]
					{
			'|'
					});
					// Lines with no '|' are skipped, and only the first two parts are used, so
					// text after a second '|' is dropped.
					if (pair.Length < 2)
					{
						continue;
					}
					// The first entry for a key wins; later duplicates only log a warning.
					if (!this._multiLanguagePack.ContainsKey(pair[0]))
					{
						this._multiLanguagePack.Add(pair[0], pair[1]);
						Debug.Log(line);
					}
					else
					{
						Debug.LogWarning("Key Repeat>>>" + pair[0]);
					}
				}
				streamReader.Close();
				memoryStream.Close();
			}
			Debug.Log("[LanguageHelper]:Complete");
		}
		public string GetString(string key)
		{
			// Languages 0 and 1 return the key unchanged. ReadData sets 2 for Chinese system
			// languages, and ReadData must have run before this reads its data.
			if (LocalDataHelper.Instance.data.language <= 1)
			{
				return key;
			}
			if (this._multiLanguagePack.ContainsKey(key))
			{
				return this._multiLanguagePack[key];
			}
			// A missing key in a translated language comes back as the literal "None".
			return "None";
		}
	}
}
