using System;
using System.Collections;
using UnityEngine;

namespace ELROREL.UI
{
	/// <summary>
	/// 加载界面，显示后等待delay秒再回调；由下一个模块关闭
	/// </summary>
	[AddComponentMenu("ELROREL/UI/UILoading")]
	public class UILoading : BaseUI
	{
		public override void Init()
		{
		}
		public override void Dispose()
		{
		}
		public override void ResetUI()
		{
		}

		/// <summary>
		/// 显示加载界面，delay为0时下一帧回调；界面隐藏后协程停止，回调不再执行
		/// </summary>
		public void Show(float delay, Action callback)
		{
			this.Show();
			this.StartCoroutine(this.delayCallback(delay, callback));
		}

		private IEnumerator delayCallback(float delay, Action callback)
		{
			if (delay > 0f)
			{
				yield return new WaitForSeconds(delay);
			}
			else
			{
				yield return null;
			}
			if (callback != null)
			{
				callback();
			}
		}
	}
}
