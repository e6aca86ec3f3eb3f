/*
 * A base component that caches its own GameObject and Transform on first access, so subclasses
 * such as EffectObject can read myGameObject and myTransform every frame without repeated lookups.
 */
using UnityEngine;

namespace Assets.Game.Scripts.GameLogic
{
    public abstract class ExtensionBehaviour : MonoBehaviour
    {
        private GameObject _myGameObject;
        public GameObject myGameObject
        {
            get
            {
                if (_myGameObject == null)
                {
                    _myGameObject = gameObject;
                }
                return _myGameObject;
            }
        }

        private Transform _myTransform;
        public Transform myTransform
        {
            get
            {
                if (_myTransform == null)
                {
                    _myTransform = GetComponent<Transform>();
                }
                return _myTransform;
            }
        }
    }
}
