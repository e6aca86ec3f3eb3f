using UnityEngine;
using UnityEngine.UI;

namespace ELROREL.UI
{
	/// <summary>
	/// UI基类
	/// </summary>
	public abstract class BaseUI : MonoBehaviour
	{
		private GameObject _myGameObject;

		/// <summary>
		/// 自己的gameObject
		/// </summary>
		/// <value>The gameObject.</value>
		public GameObject myGameObject{ get{ return _myGameObject; } }


		private Transform _myTransform;

		/// <summary>
		/// 自己的transform
		/// </summary>
		/// <value>The transform.</value>
		public Transform myTransform{ get{ return _myTransform; } }

		private RectTransform _myRectTransform;

		/// <summary>
		/// 自己的rectTransform
		/// </summary>
		/// <value>The rectTransform.</value>
		public RectTransform myRectTransform{ get{ return _myRectTransform; } }

		/// <summary>
		/// References are cached before Init so subclasses can use them there. Awake, and so Init,
		/// runs once, on first activation.
		/// </summary>
		void Awake(){
			_myGameObject = gameObject;
			_myTransform = GetComponent<Transform> ();
			_myRectTransform = GetComponent<RectTransform> ();
			Init ();
		}

		/// <summary>
		/// Also runs when UIManager destroys a cached window, so Dispose must undo what Init set
		/// up.
		/// </summary>
		void OnDestroy(){
			Dispose ();
		}

		/// <summary>
		/// 初始化
		/// </summary>
		public abstract void Init();
		/// <summary>
		///  释放
		/// </summary>
		public abstract void Dispose();
		/// <summary>
		/// 重置UI
		/// </summary>
		public abstract void ResetUI();

		/// <summary>
		/// Show and Hide only toggle activity, and subclasses may override them.
		/// </summary>
		public virtual void Show(){
			_myGameObject.SetActive (true);
		}

		public virtual void Hide() {
			_myGameObject.SetActive (false);
		}

	}
}
