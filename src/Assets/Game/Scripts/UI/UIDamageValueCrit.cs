using UnityEngine;

namespace Assets.Game.Scripts.UI
{
    /// <summary>
    /// Critical-hit damage number; drifts like the normal one, with a crit mark before the value.
    /// </summary>
    [AddComponentMenu("Game/UI/UIDamageValueCrit")]
    public class UIDamageValueCrit : UIDamageValueNormal
    {
        public void SetUIDamageValueCrit(int damage, int direction)
        {
            play("暴击" + damage, direction);
        }
    }
}
