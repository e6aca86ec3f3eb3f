/*
 * Acts as a scene-persistent singleton that holds the UI camera, three canvas layers and five
 * built-in dialogs, and opens or closes UI prefabs by name. The first Open of a name loads the
 * prefab from Resources, parents it under a layer and caches it under that name. Later opens only
 * re-show it, and re-parent it when a different node is given. Close hides the UI and, by default,
 * destroys it and drops its cache entry. The most recent Awake sets Instance, and Start hides
 * every built-in dialog, so all of those fields must be assigned.
 */
using System.Collections.Generic;
using UnityEngine;
using ELROREL.UI;

namespace ELROREL.Core
{
	/// <summary>
	/// UI管理器
	/// </summary>
	[AddComponentMenu("ELROREL/Core/UIManager")]
	public class UIManager : MonoBehaviour
	{
		/// <summary>
		/// 单例
		/// </summary>
		/// <value>The instance.</value>
		public static UIManager Instance{get{return _Instance;}}
		/// <summary>
		/// Assigned in Awake without a check, so a second UIManager replaces the first as Instance.
		/// </summary>
		private static UIManager _Instance;
		/// <summary>
		/// UI的摄像机
		/// </summary>
		[SerializeField]
		private Camera _uiCamera;
		/// <summary>
		/// UI层级
		/// </summary>
		[SerializeField]
		private Transform _canvasBottom;
		/// <summary>
		/// UI层级
		/// </summary>
		[SerializeField]
		private Transform _canvasMiddle;
		/// <summary>
		/// UI层级
		/// </summary>
		[SerializeField]
		private Transform _canvasTop;

		[SerializeField]
		private UILoading _loading;

		[SerializeField]
		private UIAlert _alert;

		[SerializeField]
		private UIConfirm _confirm;

		[SerializeField]
		private UIMiniLoading _miniLoading;

		[SerializeField]
		private UITips _tips;
		
		void Awake(){
			GameObject.DontDestroyOnLoad (this.gameObject);
			_Instance = this;
		}

		/// <summary>
		/// A null dialog field throws here and stops the hides that follow it.
		/// </summary>
		void Start(){
            _loading.Hide();
            _alert.Hide();
            _confirm.Hide();
			_miniLoading.Hide();
            _tips.Hide();
        }

		#region UI 缓存
		/// <summary>
		/// Keyed by the name passed to Open, which is also the Resources path and the name given to
		/// the instance's GameObject.
		/// </summary>
		private Dictionary<string,BaseUI> _uiCache = new Dictionary<string, BaseUI>();

		/// <summary>
		/// 通过缓存获取UI
		/// </summary>
		/// <returns>The UI from cache.</returns>
		/// <param name="name">Name.</param>
		private BaseUI getUIFromCache(string name){
			if (!_uiCache.ContainsKey (name))
				return null;
			return _uiCache [name];
		}

		/// <summary>
		/// 获取UI资源
		/// </summary>
		/// <returns>The resources.</returns>
		/// <param name="name">Name.</param>
		private GameObject getResources(string name)
		{
			// Resources.Load returns null when no prefab exists at that path inside a Resources
			// folder.
			return Resources.Load<GameObject> (name);
		}
		#endregion

		#region Get & Set
		public Camera GetUICamera()
		{
			return _uiCamera;
		}

		public Transform GetCanvasBottom()
		{
			return _canvasBottom;
		}

		public Transform GetCanvasMiddle()
		{
			return _canvasMiddle;
		}
		
		public Transform GetCanvasTop()
		{
			return _canvasTop;
		}

		public UILoading GetLoading()
		{
			return _loading;
		}

		public UIAlert GetAlert()
		{
			return _alert;
		}

		public UIConfirm GetConfirm()
		{
			return _confirm;
		}

		public UIMiniLoading GetMiniLoading ()
		{
			return _miniLoading;
		}
		public UITips GetTips(){
			return _tips;
		}

		#endregion


		#region 开启 关闭一个UI
		/// <summary>
		/// 开启一个UI
		/// </summary>
		/// <returns>UI实例.</returns>
		/// <param name="name">UI名字.</param>
		/// <param name="node">放置到的节点,默认是CanvasUI层级下.</param>
		public T Open<T>(string name,Transform node = null) where T : BaseUI
		{
			BaseUI ui = getUIFromCache (name);
			if (ui != null) {
				//若已加载该UI且与父节点不相同;
				if (node != null  &&  ui.myTransform.parent != node) {
					ui.myRectTransform.SetParent (node);
					// A sizeDelta of zero makes the rect exactly span its anchors, so a prefab
					// with stretch anchors fills its parent.
					ui.myRectTransform.sizeDelta = Vector2.zero;
					ui.myRectTransform.localRotation = Quaternion.identity;
					ui.myRectTransform.localScale = Vector3.one;
				}
				ui.Show ();
			} else {
				// A missing prefab, or one without a BaseUI component, throws here or on the lines
				// just after.
				GameObject t_UIPrefab = getResources (name);
				ui = GameObject.Instantiate<GameObject> (t_UIPrefab).GetComponent<BaseUI>();
				_uiCache.Add (name, ui);
				// Renaming the instance to its key lets Close(BaseUI) find the cache entry through
				// ui.name.
				ui.myGameObject.name = name;
				// Passing true keeps the world position, so the local position depends on where
				// the layer sits; only size, rotation and scale are reset below.
				ui.myRectTransform.SetParent (node == null ? _canvasBottom : node,true);
				ui.myRectTransform.sizeDelta = Vector2.zero;
				ui.myRectTransform.localRotation = Quaternion.identity;
				ui.myRectTransform.localScale = Vector3.one;
			}
            // The as cast gives null, not an exception, when the UI is not a T.
            return ui as T;
		}

		/// <summary>
		/// 关闭一个UI
		/// </summary>
		/// <param name="name">Name.</param>
		public void Close(string name,bool removeFromCache = true)
		{
			// Unknown names are ignored; with removeFromCache false the UI is only hidden and
			// stays cached for the next Open.
			BaseUI ui = getUIFromCache (name);
			if (ui != null) {
				ui.Hide ();
				if (removeFromCache) {
					_uiCache.Remove (name);
					GameObject.Destroy (ui.myGameObject);
				}
			}
		}

		/// <summary>
		/// 关闭一个UI
		/// </summary>
		public void Close(BaseUI ui,bool removeFromCache = true)
		{
			ui.Hide ();
			// The lookup goes by GameObject name. A UI not in the cache is destroyed even when
			// removeFromCache is false, while a cached one is then only hidden.
			if (_uiCache.ContainsKey (ui.name))
			{
				if (removeFromCache) {
					_uiCache.Remove (ui.name);
					GameObject.Destroy (ui.myGameObject);
				}
			}
			else {
				GameObject.Destroy (ui.myGameObject);
			}
		}

		/// <summary>
		/// 清除已经GameObject非活动状态的UI缓存
		/// </summary>
		public void CleanupDisableUICache()
		{
			// Keys are gathered first and removed after the loop, because removing from a
			// Dictionary while enumerating its Keys throws.
			List<string> t_RemoveKeyList = new List<string> ();
			foreach (string key in _uiCache.Keys) {
				BaseUI ui = getUIFromCache (key);
				// Unity's null check also catches entries whose object was destroyed outside this
				// manager.
				if (ui == null) {
					t_RemoveKeyList.Add (key);
				} else {
					// activeSelf reads only this object's own flag, so a UI that is hidden only
					// because a parent is inactive is kept.
					if (ui.myGameObject.activeSelf == false) {
						t_RemoveKeyList.Add (key);
						GameObject.Destroy (ui.myGameObject);
					}
				}
			}
			for (int i = t_RemoveKeyList.Count - 1; i >= 0; i--) {
				_uiCache.Remove (t_RemoveKeyList [i]);
			}
		}
		#endregion

		/// <summary>
		/// 坐标转换为canvasUI容器下的可用的位置
		/// </summary>
		/// <returns>The world position to world point in rectangle.</returns>
		/// <param name="rect">Rect.</param>
		/// <param name="worldPosition">World position.</param>
		/// <param name="worldCamera">World camera.</param>
		public Vector3 WorldPositionToWorldPointInRectangle(RectTransform rect,Vector3 worldPosition,Camera worldCamera)
		{
			Vector3 t_Ret = Vector3.zero;
			// Projects the world point to the screen with worldCamera, then casts it back onto the
			// rect's plane through the UI camera; the result is the zero vector if that plane is
			// missed.
			RectTransformUtility.ScreenPointToWorldPointInRectangle (rect, worldCamera.WorldToScreenPoint(worldPosition), _uiCamera, out t_Ret);
			return t_Ret;
		}

	}
}
