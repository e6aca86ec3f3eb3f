/*
 * An abstract networked base for props that requires a PhotonView. Like ExtensionBehaviour, it
 * lazily caches its GameObject and Transform on first access, but it derives from Photon's
 * PunBehaviour instead of from that class.
 */
using UnityEngine;

namespace Assets.Game.Scripts.GameLogic.Prop
{
    [RequireComponent(typeof(PhotonView))]
    public abstract class BaseProp : Photon.PunBehaviour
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
