/*
 * A pooled visual effect that its pool places at a pose, after which it plays its particle systems
 * and optional sound, follows an optional target, and hands itself back to EffectObjectPool once
 * its lifetime ends. ResetEffectObject sets the deadline that Update checks. DisposeEffectObject,
 * called by the pool on return, deactivates it.
 */
using UnityEngine;

namespace Assets.Game.Scripts.GameLogic.Effect
{
    [AddComponentMenu("Game/GameLogic/Effect/EffectObject")]
    public class EffectObject : ExtensionBehaviour
    {
        public float lifeTime;
        public AudioClip sound;
        [Range(0,1)]
        public float pitchOffset;
        public ParticleSystem[] particles;
        public Transform target;

        private float _timer;

        private void Update()
        {
            if (myGameObject.activeSelf)
            {
                // _timer holds an absolute Time.time deadline. For example, lifeTime 2 set at time
                // 10 returns the object on the first frame where Time.time reaches 12.
                if (_timer <= Time.time)
                {
                    EffectObjectPool.Instance.ReturnEffectObject(this);
                }
                else if (target != null)
                {
                    myTransform.position = target.position;
                }
            }
        }

        public void ResetEffectObject(Vector3 position, Quaternion rotation)
        {
            myGameObject.SetActive(true);
            myTransform.position = position;
            myTransform.rotation = rotation;
            _timer = Time.time + lifeTime;

            for (var i = 0; i < particles.Length; i++)
            {
                particles[i].Play();
            }

            if(sound != null)
            {
                // Pitch is 1 plus a random offset in [-pitchOffset, pitchOffset], so pitchOffset
                // 0.2 gives a pitch between 0.8 and 1.2.
                ELROREL.Core.ManagerHolder.GetSoundManager.PlayEffectByDistance(sound, 1, 1 + UnityEngine.Random.Range(-pitchOffset, pitchOffset), Role.LocalRolePosition, position, Role.SQR_PLAY_SOUND_RADIUS);
            }
        }

        public void DisposeEffectObject()
        {
            myGameObject.SetActive(false);
            myTransform.position = new Vector3(0, 10000, 0);
        }
    }
}
