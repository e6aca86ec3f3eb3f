/*
 * A pickup that cycles between a visible Normal state and a hidden Disappear state, with the
 * master client driving every transition. On the master, Normal moves the prop to a random entry
 * of points and arms it after about one second. A trigger contact from a role that can eat props
 * then sends that role an RPC with a random prop id of 0 or 1 and hides the prop, which is rebuilt
 * after interval seconds of network time. Other clients follow the state and position streamed in
 * OnPhotonSerializeView and replay the same visual transitions locally.
 */
using UnityEngine;

namespace Assets.Game.Scripts.GameLogic.Prop
{
    [RequireComponent(typeof(Collider))]
    [AddComponentMenu("Game/GameLogic/Prop/RandomProp")]
    public class RandomProp : BaseProp, IPunObservable
    {
        public enum PropState : byte
        {
            Normal,
            Disappear
        }

        // public
        public AudioClip sound_Build;
        public float interval;
        public GameObject propGraphics;
        public Animator propAnimator;
        public Collider propCollider;
        public Vector3[] points;

        // private
        private float _activeTimer;
        /// <summary>
        /// This value is in PhotonNetwork.time seconds and is only written on the master client.
        /// </summary>
        private double _nextBuildTime;

        private PropState _state;
        public PropState state
        {
            get
            {
                return _state;
            }
            // The setter runs the full state transition, including visuals and sound, even when
            // the value is unchanged; a received state runs it only when it is not already shown.
            set
            {
                switch (value)
                {
                    case PropState.Normal:
                        setNormal();
                        break;
                    case PropState.Disappear:
                        setDisappear();
                        break;
                }
            }
        }

        private void setNormal()
        {
            _state = PropState.Normal;

            propGraphics.SetActive(true);
            propAnimator.Play("build");
            propCollider.enabled = true;
            ELROREL.Core.ManagerHolder.GetSoundManager.PlayEffect(sound_Build);

            // Only the master picks a position and resets the arming timer, while other clients
            // receive the position through the stream.
            if (PhotonNetwork.isMasterClient)
            {
                _activeTimer = 0;
                // Random.Range with int arguments excludes the upper bound, so any index from 0 to
                // points.Length - 1 can be chosen.
                myTransform.position = points[Random.Range(0,points.Length)];
            }
        }

        private void setDisappear()
        {
            _state = PropState.Disappear;

            propGraphics.SetActive(false);
            propCollider.enabled = false;

            if (PhotonNetwork.isMasterClient)
            {
                _nextBuildTime = PhotonNetwork.time + interval;
            }
        }

        private void run(float deltaTime)
        {
            switch (_state)
            {
                case PropState.Normal:
                    runNormal(deltaTime);
                    break;
                case PropState.Disappear:
                    runDisappear(deltaTime);
                    break;
            }
        }

        private void runNormal(float deltaTime)
        {
            // _activeTimer stops growing once it reaches 1, which is all that OnTriggerEnter's
            // arming check needs.
            if (PhotonNetwork.isMasterClient && _activeTimer < 1f)
            {
                _activeTimer += deltaTime;
            }
        }

        private void runDisappear(float deltaTime)
        {
            if (PhotonNetwork.isMasterClient && PhotonNetwork.time >= _nextBuildTime)
            {
                state = PropState.Normal;
            }
        }

        private void Start()
        {
            if (PhotonNetwork.isMasterClient)
            {
                state = PropState.Normal;
            }
        }

        private void Update()
        {
            run(Time.deltaTime);
        }

        private void OnTriggerEnter(Collider col)
        {
            // Contacts within roughly the first second after a rebuild are ignored, because
            // setNormal resets _activeTimer to 0.
            if (PhotonNetwork.isMasterClient && _activeTimer >= 1f)
            {
                var role = Role.GetRole(col);
                if (role != null && role.IsCanEatProp())
                {
                    var id = (byte)Random.Range(0, 2);
                    role.photonView.RPC("PunRPC_Role_GetProp", PhotonTargets.All, id);
                    state = PropState.Disappear;
                }
            }
        }

        public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
        {
            if (stream.isWriting)
            {
                stream.SendNext((byte)state);
                stream.SendNext(myTransform.position);
            }
            else
            {
                var receivedState = (PropState)stream.ReceiveNext();
                // _state defaults to Normal, so comparing only the state would skip the first
                // Normal update. The graphics check lets a Normal state that arrives while
                // propGraphics is inactive still run setNormal.
                if (receivedState != _state || !propGraphics.activeSelf)
                {
                    state = receivedState;
                }
                // The position is read second, in the same order it was written.
                myTransform.position = (Vector3)stream.ReceiveNext();
            }
        }
    }
}
