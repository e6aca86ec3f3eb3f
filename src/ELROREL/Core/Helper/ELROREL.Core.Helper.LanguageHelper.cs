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
				string text;
				while ((text = streamReader.ReadLine()) != null)
				{
					string[] array = text.Split(new char[]
					{
			'|'
					});
					if (array.Length < 2)
					{
						continue;
					}
					if (!this._multiLanguagePack.ContainsKey(array[0]))
					{
						this._multiLanguagePack.Add(array[0], array[1]);
						Debug.Log(text);
					}
					else
					{
						Debug.LogWarning("Key Repeat>>>" + array[0]);
					}
				}
				streamReader.Close();
				memoryStream.Close();
			}
			Debug.Log("[LanguageHelper]:Complete");
		}
		public string GetString(string key)
		{
			if (LocalDataHelper.Instance.data.language <= 1)
			{
				return key;
			}
			if (this._multiLanguagePack.ContainsKey(key))
			{
				return this._multiLanguagePack[key];
			}
			return "None";
		}
	}
}
