/*
 * Plays a short intro on a Spine skeleton in the UI. On Start it plays one random voice clip of
 * the role given by id, then runs attack1, attack2 and attack3 in turn before settling into a
 * looping idle. Setting state starts the matching animation on track 0, and Update polls the
 * stored track entry each frame, moving to the next state once that entry reports complete.
 */
using Assets.Game.Scripts.Model;
using Spine;
using Spine.Unity;
using System;
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UIShowRole")]
    public class UIShowRole : MonoBehaviour
    {
        public enum UIShowRoleState
        {
            None,
            Attack1,
            Attack2,
            Attack3,
            Idle
        }

        public int id = 0;

        public AudioSource audioSource;
        public SkeletonGraphic skeleton;

        /// <summary>
        /// Track entry of the current attack animation, which the run methods poll for completion.
        /// </summary>
        private TrackEntry _trackEntry;
        private UIShowRoleState _state = UIShowRoleState.None;
        /// <summary>
        /// Assigning None is ignored and leaves the current state and animation unchanged; every
        /// other value restarts its animation, even if it equals the current state.
        /// </summary>
        public UIShowRoleState state
        {
            get { return _state; }
            set
            {
                switch (value)
                {
                    case UIShowRoleState.Attack1:
                        initAttack1();
                        break;
                    case UIShowRoleState.Attack2:
                        initAttack2();
                        break;
                    case UIShowRoleState.Attack3:
                        initAttack3();
                        break;
                    case UIShowRoleState.Idle:
                        initIdle();
                        break;
                }
            }
        }

        private void initAttack1()
        {
            _state = UIShowRoleState.Attack1;

            _trackEntry = skeleton.AnimationState.SetAnimation(0, "attack1", false);
        }

        private void initAttack2()
        {
            _state = UIShowRoleState.Attack2;

            _trackEntry = skeleton.AnimationState.SetAnimation(0, "attack2", false);
        }

        private void initAttack3()
        {
            _state = UIShowRoleState.Attack3;

            _trackEntry = skeleton.AnimationState.SetAnimation(0, "attack3", false);
        }

        private void initIdle()
        {
            _state = UIShowRoleState.Idle;

            // The idle animation loops and its entry is not kept, because run has no Idle case and
            // stops polling once this state is reached.
            skeleton.AnimationState.SetAnimation(0, "idle", true);
        }

        /// <summary>
        /// The chain runs Attack1, Attack2, Attack3, then Idle; None and Idle do nothing, so the
        /// sequence stops there. deltaTime is passed along, but each step depends only on animation
        /// completion.
        /// </summary>
        private void run(float deltaTime)
        {
            switch (_state)
            {
                case UIShowRoleState.Attack1:
                    runAttack1(deltaTime);
                    break;
                case UIShowRoleState.Attack2:
                    runAttack2(deltaTime);
                    break;
                case UIShowRoleState.Attack3:
                    runAttack3(deltaTime);
                    break;
            }
        }

        private void runAttack1(float deltaTime)
        {
            if (_trackEntry.IsComplete == true)
            {
                state = UIShowRoleState.Attack2;
            }
        }

        private void runAttack2(float deltaTime)
        {
            if (_trackEntry.IsComplete == true)
            {
                state = UIShowRoleState.Attack3;
            }
        }

        private void runAttack3(float deltaTime)
        {
            if(_trackEntry.IsComplete == true)
            {
                state = UIShowRoleState.Idle;
            }
        }

        // Use this for initialization
        void Start()
        {
            RoleModel model = GlobalRes.Instance.GetRoleModel(id);
            // If no model exists for id, no clip plays, but the attack sequence below still
            // starts.
            if (model != null)
            {
                audioSource.PlayOneShot(model.petPhrase[UnityEngine.Random.Range(0, model.petPhrase.Length)]);
            }
            state = UIShowRoleState.Attack1;
        }

        // Update is called once per frame
        void Update()
        {
            run(Time.deltaTime);
        }
    }
}
