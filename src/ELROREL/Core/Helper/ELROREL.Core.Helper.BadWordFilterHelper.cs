/*
 * Loads the "badword" text resource once in Init and tests strings against it as one
 * case-insensitive regular expression.
 */
using System.Text.RegularExpressions;
using UnityEngine;

namespace ELROREL.Core.Helper
{
	public class BadWordFilterHelper
	{
		private static BadWordFilterHelper _Instance;
		private string _badwords;
		public static BadWordFilterHelper Instance
		{
			get
			{
				if (BadWordFilterHelper._Instance == null)
				{
					BadWordFilterHelper._Instance = new BadWordFilterHelper();
				}
				return BadWordFilterHelper._Instance;
			}
		}
		private BadWordFilterHelper()
		{
		}
		public void Init()
		{
			Debug.Log("[BadWordFilterHelper]:Init");
			// The whole resource text becomes the pattern, wrapped in one group. IsContainsBadWord
			// throws until Init has set it.
			this._badwords = "(" + Resources.Load<TextAsset>("badword").text + ")";
		}
		public bool IsContainsBadWord(string str)
		{
			// IsMatch succeeds on a match anywhere in str, not only on whole words.
			return Regex.IsMatch(str, this._badwords, RegexOptions.IgnoreCase);
		}
	}
}
