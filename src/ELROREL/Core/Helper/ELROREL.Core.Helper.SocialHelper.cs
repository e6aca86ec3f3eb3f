/*
 * Lazily created singleton whose public methods only write to the Unity log what they were asked
 * to do; none of them calls a social platform API.
 */
using UnityEngine;

namespace ELROREL.Core.Helper
{
	public class SocialHelper
	{
		private static SocialHelper _Instance;
		public static SocialHelper Instance
		{
			get
			{
				if (SocialHelper._Instance == null)
				{
					SocialHelper._Instance = new SocialHelper();
				}
				return SocialHelper._Instance;
			}
		}
		private SocialHelper()
		{
		}
		public void Init(bool enableLog)
		{
			Debug.Log("[SocialHelper]:Init");
		}
		private void onIOSAuthenticateHandler(bool result)
		{
			Debug.Log("[SocialHelper IOS]: Authenticate result:" + result);
		}
		public void ReportScore(long score, string board)
		{
			// The score and board name are only logged; nothing is submitted.
			Debug.Log("[SocialHelper]:ReportScore score=" + score + " board=" + board);
		}
		private void onIOSReportScoreHandler(bool result)
		{
			Debug.Log("[SocialHelper IOS]:ReportScore result:" + result);
		}
		public void ShowLeaderBoard()
		{
			Debug.Log("[SocialHelper]:ShowLeaderBoard");
		}
	}
}
