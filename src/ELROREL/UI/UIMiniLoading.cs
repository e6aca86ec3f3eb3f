using UnityEngine;

namespace ELROREL.UI
{
	/// <summary>
	/// 小加载界面
	/// </summary>
	[AddComponentMenu("ELROREL/UI/UIMiniLoading")]
	public class UIMiniLoading : BaseUI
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
