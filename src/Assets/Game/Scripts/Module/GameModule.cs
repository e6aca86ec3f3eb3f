/*
 * Game-scene controller that registers itself in ModuleManager while it lives. On start it hides
 * the loading and network overlays, drops the banner ad and opens UIGame. LeftGame leaves the
 * Photon room, then either returns to the login scene behind the loading screen or saves the match
 * result against the stored bests, reports scores and opens UIResult.
 */
using Assets.Game.Scripts.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using ELROREL.Core;
using ELROREL.Core.Helper;

namespace Assets.Game.Scripts.Module
{
	/// <summary>
	/// Game scene: opens the match overlay and leaves the match.
	/// </summary>
	[AddComponentMenu("Game/Module/GameModule")]
	public class GameModule : MonoBehaviour
	{
		private void Awake()
		{
			ModuleManager.Instance.game = this;
		}

		private void Start()
		{
			ManagerHolder.GetUIManager.GetLoading().Hide();
			UINetworkState.HideUINetworkState();
			AdsHelper.Instance.DestroyBannerView();
			ManagerHolder.GetUIManager.Open<UIGame>("UIGame").ResetUI();
		}

		private void OnDestroy()
		{
			// Clears the slot only if it still points here, so a newer module registered in its
			// own Awake is not wiped.
			if (ModuleManager.Instance.game == this)
			{
				ModuleManager.Instance.game = null;
			}
		}

		/// <summary>
		/// isExit: back to the menu; else the match is over and the result shows.
		/// </summary>
		public void LeftGame(bool isExit)
		{
			PhotonNetwork.LeaveRoom();
			if (isExit)
			{
				ManagerHolder.GetSoundManager.StopBackground();
				// The UI is closed and the scene loaded only in the callback, once the loading
				// screen is up.
				ManagerHolder.GetUIManager.GetLoading().Show(0, () =>
				{
					ManagerHolder.GetUIManager.Close("UIGame");
					SceneManager.LoadScene("login");
				});
				return;
			}
			LocalData data = LocalDataHelper.Instance.data;
			// The old best is read before it is overwritten, so the result screen can show the
			// previous record.
			ResultModule.HistoryKill = data.bestKill;
			// Strictly greater: a match that ties the best (5 kills against a best of 5) is not a
			// new best.
			ResultModule.IsBestKill = ResultModule.Kill > data.bestKill;
			if (ResultModule.IsBestKill)
			{
				data.bestKill = ResultModule.Kill;
			}
			if (ResultModule.LifeTime > data.bestLifeTime)
			{
				data.bestLifeTime = ResultModule.LifeTime;
			}
			data.playTimes++;
			LocalDataHelper.Instance.WriteData();
			SocialHelper.Instance.ReportScore(ResultModule.Kill, GlobalRes.Instance.IOS_LeaderBoard_Kill);
			SocialHelper.Instance.ReportScore(ResultModule.LifeTime, GlobalRes.Instance.IOS_LeaderBoard_LifeTime);
			AdsHelper.Instance.ShowInterstitialAd();
			ManagerHolder.GetUIManager.Open<UIResult>("UIResult").ResetUI();
		}
	}
}
