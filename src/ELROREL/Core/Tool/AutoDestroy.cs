/*
 * Destroys its own GameObject time seconds after Awake; only the value set before Awake, such as
 * in the Inspector, counts.
 */
using UnityEngine;

namespace ELROREL.Core.Tool
{
    /// <summary>
    /// 自动销毁工具
    /// 将脚本挂载到需要销毁的GameObject上，即可自动销毁
    /// </summary>
		[AddComponentMenu("ELROREL/Core/Tool/AutoDestroy")]
    public class AutoDestroy : MonoBehaviour
    {
        /// <summary>
        /// 延迟销毁时间
        /// </summary>
        public float time;

        void Awake()
        {
            Destroy(this.gameObject, time);
        }
    }
}
