/*
 * A short-lived tip. Init schedules its own GameObject for destruction duration seconds later, and
 * ResetUI(string) only sets the tip text.
 */
using UnityEngine;
using UnityEngine.UI;
using ELROREL.UI;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UIPropTypeTips")]
    public class UIPropTypeTips : BaseUI
    {
        public float duration;

        public Text text_Tips;

        public override void Init()
        {
            Destroy(myGameObject, duration);
        }

        public override void Dispose()
        {
        }

        public override void ResetUI()
        {
        }

        public void ResetUI(string text)
        {
            text_Tips.text = text;
        }
    }
}
