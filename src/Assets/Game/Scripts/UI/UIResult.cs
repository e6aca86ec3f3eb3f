/*
 * Fills the end-of-match result screen from the static ResultModule values: kills, best kills,
 * survival seconds and rank, each shown with a colored title chosen by fixed ranges. When the
 * match set a new best kill count, a timer reveals the history-best badge after a delay of 2.
 * Leaderboard opens the social leaderboard. Exit opens a loading screen whose callback closes this
 * UI and loads the "login" scene.
 */
using Assets.Game.Scripts.Module;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ELROREL.UI;
using ELROREL.Core;
using ELROREL.Core.Helper;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UIResult")]
    public class UIResult : BaseUI
    {
        public GameObject historyBest;

        public GameObject but_LeaderBoard;
        public GameObject but_Exit;

        public Text text_Kill;
        public Text text_HistoryKill;
        public Text text_LifeTime;
        public Text text_LifeTimeTitle;
        public Text text_Rank;
        public Text text_RankTitle;

        public override void Init()
        {
            UIEventListener.Get(but_LeaderBoard).onPointerClick += onLeaderBoardButtonClickHandler;
            UIEventListener.Get(but_Exit).onPointerClick += onExitButtonClickHandler;
        }

        public override void Dispose()
        {
            UIEventListener.Get(but_LeaderBoard).onPointerClick -= onLeaderBoardButtonClickHandler;
            UIEventListener.Get(but_Exit).onPointerClick -= onExitButtonClickHandler;
        }

        public override void ResetUI()
        {
            // The badge is hidden on every reset, so a badge from an earlier result does not stay
            // visible.
            historyBest.SetActive(false);
            if (ResultModule.IsBestKill)
            {
                // The callback checks historyBest before use because the badge can be destroyed
                // before the timer fires, for example when exit loads the login scene.
                ManagerHolder.GetTimeManager.timerManager.Regist((t) =>
                {
                    if (historyBest != null)
                        historyBest.SetActive(true);
                }, 2);
            }

            text_Kill.text = "击败了" + ResultModule.Kill.ToString() + "个玩家";
            text_HistoryKill.text = "历史最佳" + ResultModule.HistoryKill.ToString();
            text_LifeTime.text = "生存了" + ResultModule.LifeTime.ToString() + "秒";
            text_LifeTimeTitle.text = getLifeTimeTitle(ResultModule.LifeTime);
            text_Rank.text = "第" + ResultModule.Rank.ToString() + "名";
            text_RankTitle.text = getRankTitle(ResultModule.Rank);
        }

        /// <summary>
        /// Maps survival seconds to a rich-text title. Values up to 60, including zero and
        /// negatives, get grey; 61–180 white; 181–360 green; 361–1800 blue; above 1800 purple.
        /// Upper bounds are inclusive, so 180 is white and 181 is green.
        /// </summary>
        private string getLifeTimeTitle(int lifeTime)
        {
            if (lifeTime > 60 && lifeTime <= 180)
                return "<color=#ffffff>天不假年</color>";
            else if (lifeTime > 180 && lifeTime <= 360)
                return "<color=#48ff00>风华正茂</color>";
            else if (lifeTime > 360 && lifeTime <= 1800)
                return "<color=#009cff>老当益壮</color>";
            else if (lifeTime > 1800)
                return "<color=#8400ff>寿与天齐</color>";
            else
                return "<color=#808080>短命鬼</color>";
        }

        /// <summary>
        /// Ranks 1, 2 and 3 each get their own color and title. Ranks 4 to 8 share the white title,
        /// and any other value, including 0 or a negative, gets the grey one.
        /// </summary>
        private string getRankTitle(int rank)
        {
            switch (rank)
            {
                case 1:
                    return "<color=#8400ff>最强扛把子</color>";
                case 2:
                    return "<color=#009cff>万年老二哥</color>";
                case 3:
                    return "<color=#48ff00>江湖龙套王</color>";
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                    return "<color=#ffffff>逃窜小弟</color>";
                default:
                    return "<color=#808080>受虐弱鸡</color>";
            }
        }

        private void onLeaderBoardButtonClickHandler(UnityEngine.EventSystems.PointerEventData eventData)
        {
            SocialHelper.Instance.ShowLeaderBoard();
        }

        private void onExitButtonClickHandler(UnityEngine.EventSystems.PointerEventData eventData)
        {
            // Closing and scene loading both run inside the loading callback, so this UI stays up
            // until the loading screen calls back.
            ManagerHolder.GetUIManager.GetLoading().Show(0, () =>
            {
                ManagerHolder.GetUIManager.Close(this);
                SceneManager.LoadScene("login");
            });
        }
    }
}
