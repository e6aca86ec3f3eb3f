using UnityEngine;

namespace ELROREL.UI
{
	/// <summary>
	/// 提示界面
	/// </summary>
	[AddComponentMenu("ELROREL/UI/UITips")]
	public class UITips : BaseUI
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
	}
}
