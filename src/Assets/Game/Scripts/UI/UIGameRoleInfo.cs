/*
 * Shows a floating name plate for one role, with a nickname, a health bar, a king marker and an
 * expression bubble. Each frame it repositions itself over the role's UI point in the rectangle
 * given by UIGame, and it destroys itself once its role reference is gone. Init and Dispose add it
 * to and remove it from UIGame's static list, which orders panels by the depth this class reports.
 */
using Assets.Game.Scripts.GameLogic;
using Assets.Game.Scripts.GameLogic.Scene;
using UnityEngine;
using UnityEngine.UI;
using ELROREL.Core;
using ELROREL.UI;
using ELROREL.UI.Tween;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UIGameRoleInfo")]
    public class UIGameRoleInfo : BaseUI
    {
        public RectTransform parent;
        public Role role;

        public Text text_Nickname;
        public GameObject king;
        public Image image_HealthPoint;
        public Sprite[] sprite_HealthPoints;
        public GameObject expression;
        public Image image_Expression;
        public Sprite[] sprite_Expressions;
        public UITweenGroup tweenGroup_Expression;

        public override void Init()
        {
            UIGame.AddUIGameRoleInfo(this);
        }

        public override void Dispose()
        {
            UIGame.RemoveUIGameRoleInfo(this);
        }

        public override void ResetUI()
        {
        }

        void Update()
        {
            if (role != null)
            {
                followRoleUIPoint();
                checkShowKing();
                syncRoleHealthPoint();
            }
            else
            {
                // A null role, as when a destroyed Role object compares equal to null, means the
                // owner is gone, so the panel removes its own GameObject.
                Destroy(myGameObject);
            }
        }

        /// <summary>
        /// Stores the back-reference role.ui before positioning, so the role can reach its panel.
        /// Sprite 0 and a green name mark the local role, and sprite 1 and white mark everyone
        /// else. SetNativeSize is applied before the fill is synced.
        /// </summary>
        public void SetUIGameRoleInfo(RectTransform parent, Role role)
        {
            this.parent = parent;
            this.role = role;
            role.ui = this;
            followRoleUIPoint();
            checkShowKing();
            text_Nickname.text = role.nickname;
            expression.SetActive(false);
            if (role == Role.LocalRole)
            {
                text_Nickname.color = Color.green;
                image_HealthPoint.sprite = sprite_HealthPoints[0];
            }
            else
            {
                text_Nickname.color = Color.white;
                image_HealthPoint.sprite = sprite_HealthPoints[1];
            }
            image_HealthPoint.SetNativeSize();
            syncRoleHealthPoint();
        }

        /// <summary>
        /// The index selects directly from sprite_Expressions, the same index the HUD passes to the
        /// role as a byte.
        /// </summary>
        public void ShowExpression(int index)
        {
            expression.SetActive(true);
            image_Expression.sprite = sprite_Expressions[index];
            image_Expression.SetNativeSize();
            tweenGroup_Expression.Play();
        }

        /// <summary>
        /// Depth is the role's world z, with 0 for a panel without a role. UIGame sorts on this
        /// value each frame.
        /// </summary>
        public float GetDepth()
        {
            if (role == null)
            {
                return 0f;
            }
            return role.controller.myTransform.position.z;
        }

        void followRoleUIPoint()
        {
            if (parent != null)
            {
                myRectTransform.position = ManagerHolder.GetUIManager.WorldPositionToWorldPointInRectangle(parent, role.controller.uiPoint.position, GameManager.Instance.cameraManager.myCamera);
            }
        }

        void checkShowKing()
        {
            if (Role.RoleList != null && Role.RoleList.Count > 0)
            {
                king.SetActive(Role.RoleList[0] == role);
            }
            else
            {
                king.SetActive(false);
            }
        }

        /// <summary>
        /// Fill is the current hp divided by the model's maximum health, so 30 out of 120 gives
        /// 0.25.
        /// </summary>
        void syncRoleHealthPoint()
        {
            image_HealthPoint.fillAmount = (float)role.hp / (float)role.model.healthPoint;
        }

        /// <summary>
        /// Orders panels from larger depth to smaller, so sorting with this comparer gives a
        /// descending z list.
        /// </summary>
        public static int CompareDepth(UIGameRoleInfo a, UIGameRoleInfo b)
        {
            if (a.GetDepth() > b.GetDepth())
            {
                return -1;
            }
            if (a.GetDepth() < b.GetDepth())
            {
                return 1;
            }
            return 0;
        }
    }
}
