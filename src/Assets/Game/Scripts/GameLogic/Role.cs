/*
 * Drives one networked fighter from input, through a finite-state machine, to hits, damage, kills
 * and score. Awake builds the state graph and Start picks the opening state by authority: the
 * local owner, a master-client-driven scene role, or a remote copy. Each frame Update reads input,
 * ticks the state machine, fades the hit tint, runs the active buff and pins the role to the
 * ground. Spine animation events open attack triggers and play effects and sounds. Damage is
 * computed only on the authoritative side, synced through OnPhotonSerializeView and reported with
 * RPCs. A shared static list of live roles feeds the kill ranking and target picking.
 */
using Assets.Game.Scripts.GameLogic.Buff;
using Assets.Game.Scripts.GameLogic.Effect;
using Assets.Game.Scripts.GameLogic.Prop;
using Assets.Game.Scripts.GameLogic.Scene;
using Assets.Game.Scripts.GameLogic.State;
using Assets.Game.Scripts.Model;
using Assets.Game.Scripts.UI;
using Photon;
using System;
using System.Collections.Generic;
using UnityEngine;
using ELROREL.Core;
using ELROREL.Core.Tool;
using State = Assets.Game.Scripts.GameLogic.State;

namespace Assets.Game.Scripts.GameLogic
{
    /// <summary>
    /// 角色基类
    /// </summary>
    [RequireComponent(typeof(RoleController)), RequireComponent(typeof(PhotonView)), RequireComponent(typeof(PhotonTransformView))]
    [AddComponentMenu("Game/GameLogic/Role")]
    public class Role : PunBehaviour, IPunObservable
    {
        /// <summary>
        /// Shared by every Role instance. It is created lazily by RoleListAdd or RoleListRemove and
        /// is kept sorted by CompareRole.CompareKill, so a role's index plus one is its rank.
        /// </summary>
        public static List<Role> RoleList;

        /// <summary>
        /// 本机Role的坐标
        /// </summary>
        public static Vector3 LocalRolePosition = new Vector3(0f, 0f, 0f);
        /// <summary>
        /// Squared distance (10 units) used by IsInShowEffectRadius, so the check can use
        /// sqrMagnitude without a square root.
        /// </summary>
        public const float SQR_SHOW_EFFECT_RADIUS = 10 * 10;
        /// <summary>
        /// Squared range (10 units) passed to PlayEffectAudioByDistance for sounds from roles this
        /// client does not own.
        /// </summary>
        public const float SQR_PLAY_SOUND_RADIUS = 10 * 10;

        /// <summary>
        /// Assigned in Start only for the role this client owns (IsMine), not for scene-owned
        /// computer roles.
        /// </summary>
        public static Role LocalRole;
        /// <summary>
        /// 角色控制器
        /// </summary>
        private RoleController _controller;
        /// <summary>
        /// Lazily fetches and caches the RoleController that RequireComponent guarantees is on the
        /// same object.
        /// </summary>
        public RoleController controller
        {
            get
            {
                if (_controller == null)
                {
                    _controller = GetComponent<RoleController>();
                }
                return _controller;
            }
        }
        public UIGameRoleInfo ui;
        public RoleModel model;

        public RoleInput input;

        /// <summary>
        /// Generic FSM over this file's BaseState, TransitionID and StateID. States are registered
        /// in Awake, and the global and current states are set in Start.
        /// </summary>
        public FSMSystem<State.BaseState, TransitionID, StateID> fsmSystem;

        public string nickname = string.Empty;

        private GlobalState _globalState;
        private DebutState _debutState;
        private IdleState _idleState;
        private MovementState _movementState;
        private AttackOneSegments _attackOneSegmentsState;
        private AttackTwoSegments _attackTwoSegmentsState;
        private AttackThreeSegments _attackThreeSegmentsState;
        private BashState _bashState;
        private DodgeState _dodgeState;
        private GethitState _gethitState;
        private FallDownState _fallDownState;
        private StandUpState _standUpState;
        private DeathState _deathState;

        /// <summary>
        /// At most one buff is active at a time. Replace it only through SetBuffType so the old
        /// buff's Exit runs before the new one's Enter.
        /// </summary>
        private BaseBuff _buff;

        /// <summary>
        /// 杀敌数量
        /// </summary>
        public int kill;
        /// <summary>
        /// 名字榜排名
        /// </summary>
        public int rank;

        [SerializeField]
        private int _hp;
        /// <summary>
        /// Damage summed over a chain of hits, where each hit lands within 0.5 s of the previous
        /// one. It is compared against model.continuousInjuryThreshold to trigger a fall-down.
        /// </summary>
        private int _continuousInjuryValue;
        /// <summary>
        /// Time.time of the most recent hit, used to decide whether the next hit extends the chain.
        /// </summary>
        private float _continuousInjuryTimer;

        /// <summary>
        /// Clamps to the range 0 to model.healthPoint. With healthPoint 100, setting 120 stores 100
        /// and setting -5 stores 0. Writes to _hp directly bypass this clamp.
        /// </summary>
        public int hp
        {
            get { return _hp; }
            set
            {
                _hp = value;
                if (_hp < 0)
                {
                    _hp = 0;
                }
                else if (_hp > model.healthPoint)
                {
                    _hp = model.healthPoint;
                }
            }
        }

        /// <summary>
        /// Set by the Spine MOVE event. It is true when the event's int is 0 and false otherwise.
        /// </summary>
        public bool isAnimationMove;
        /// <summary>
        /// Set by the Spine COMBOS event. It is true when the event's int is 0, which marks the
        /// window in which a follow-up attack can chain.
        /// </summary>
        public bool isCanCombos;
        /// <summary>
        /// Raised by OnTriggerEnter when a third-segment attack hits this role.
        /// </summary>
        public bool isGethit;
        /// <summary>
        /// Raised by OnTriggerEnter when accumulated hit damage passes the threshold or when the
        /// hit comes from a Bash.
        /// </summary>
        public bool isFallDown;

        /// <summary>
        /// Position of the last attacker that damaged this role, recorded only on the authoritative
        /// side.
        /// </summary>
        public Vector3 attackPosition;
        /// <summary>
        /// Dodge is allowed once this reaches model.dodgeCD (see IsCanDodge). Nothing in Role
        /// itself increments it.
        /// </summary>
        public float currentDodgeCD;

        /// <summary>
        /// Facing is stored as the Spine skeleton's FlipX, so flipping the sprite and changing the
        /// logical facing are the same operation. It is sent over the network in
        /// OnPhotonSerializeView.
        /// </summary>
        public bool isLeftFacing
        {
            get
            {
                return controller.mySkeletonAnimation.skeleton.FlipX;
            }
            set
            {
                controller.mySkeletonAnimation.skeleton.FlipX = value;
            }
        }

        /// <summary>
        /// Current opponent chosen for a computer-controlled role. Its methods below assume it is
        /// non-null unless IsEffectiveComputerTarget was checked first.
        /// </summary>
        public Role computerTarget;

        #region mono function
        /// <summary>
        /// Builds the state graph. Each state only accepts the transitions added to it, so an
        /// unlisted TransitionID sent to a state has no matching target. For example, Dodge lists
        /// no Gethit transition, and Death lists none at all.
        /// </summary>
        void Awake()
        {
            input = new RoleInput();

            fsmSystem = new FSMSystem<State.BaseState, TransitionID, StateID>();

            // Add states
            this._globalState = new GlobalState(this);

            // Debut is the entry animation for roles this client drives. It can only end by
            // completing into Idle.
            this._debutState = new DebutState(this);
            this._debutState.AddTransition(TransitionID.ActionComplete, StateID.Idle);

            this._idleState = new IdleState(this);
            this._idleState.AddTransition(TransitionID.Death, StateID.Death);
            this._idleState.AddTransition(TransitionID.FallDown, StateID.FallDown);
            this._idleState.AddTransition(TransitionID.Gethit, StateID.Gethit);
            this._idleState.AddTransition(TransitionID.Attack, StateID.AttackOneSegments);
            this._idleState.AddTransition(TransitionID.Dodge, StateID.Dodge);
            this._idleState.AddTransition(TransitionID.Move, StateID.Movement);

            this._movementState = new MovementState(this);
            this._movementState.AddTransition(TransitionID.Death, StateID.Death);
            this._movementState.AddTransition(TransitionID.FallDown, StateID.FallDown);
            this._movementState.AddTransition(TransitionID.Gethit, StateID.Gethit);
            this._movementState.AddTransition(TransitionID.Attack, StateID.AttackOneSegments);
            this._movementState.AddTransition(TransitionID.Dodge, StateID.Dodge);
            this._movementState.AddTransition(TransitionID.Idle, StateID.Idle);

            // The three attack segments form a combo chain. Attack moves one segment to two and
            // two to three, and every segment returns to Idle on ActionComplete.
            this._attackOneSegmentsState = new AttackOneSegments(this);
            this._attackOneSegmentsState.AddTransition(TransitionID.Death, StateID.Death);
            this._attackOneSegmentsState.AddTransition(TransitionID.FallDown, StateID.FallDown);
            this._attackOneSegmentsState.AddTransition(TransitionID.Gethit, StateID.Gethit);
            this._attackOneSegmentsState.AddTransition(TransitionID.Attack, StateID.AttackTwoSegments);
            this._attackOneSegmentsState.AddTransition(TransitionID.ActionComplete, StateID.Idle);

            this._attackTwoSegmentsState = new AttackTwoSegments(this);
            this._attackTwoSegmentsState.AddTransition(TransitionID.Death, StateID.Death);
            this._attackTwoSegmentsState.AddTransition(TransitionID.FallDown, StateID.FallDown);
            this._attackTwoSegmentsState.AddTransition(TransitionID.Gethit, StateID.Gethit);
            this._attackTwoSegmentsState.AddTransition(TransitionID.Attack, StateID.AttackThreeSegments);
            this._attackTwoSegmentsState.AddTransition(TransitionID.ActionComplete, StateID.Idle);

            this._attackThreeSegmentsState = new AttackThreeSegments(this);
            this._attackThreeSegmentsState.AddTransition(TransitionID.Death, StateID.Death);
            this._attackThreeSegmentsState.AddTransition(TransitionID.FallDown, StateID.FallDown);
            this._attackThreeSegmentsState.AddTransition(TransitionID.Gethit, StateID.Gethit);
            this._attackThreeSegmentsState.AddTransition(TransitionID.ActionComplete, StateID.Idle);

            this._bashState = new BashState(this);
            this._bashState.AddTransition(TransitionID.Death, StateID.Death);
            this._bashState.AddTransition(TransitionID.FallDown, StateID.FallDown);
            this._bashState.AddTransition(TransitionID.Gethit, StateID.Gethit);
            this._bashState.AddTransition(TransitionID.ActionComplete, StateID.Idle);

            this._dodgeState = new DodgeState(this);
            // An Attack issued while dodging turns into a Bash instead of a normal first attack.
            this._dodgeState.AddTransition(TransitionID.Attack, StateID.Bash);
            this._dodgeState.AddTransition(TransitionID.ActionComplete, StateID.Idle);

            this._gethitState = new GethitState(this);
            this._gethitState.AddTransition(TransitionID.ActionComplete, StateID.Idle);

            // A fall-down always passes through StandUp before returning to Idle.
            this._fallDownState = new FallDownState(this);
            this._fallDownState.AddTransition(TransitionID.ActionComplete, StateID.StandUp);

            this._standUpState = new StandUpState(this);
            this._standUpState.AddTransition(TransitionID.ActionComplete, StateID.Idle);

            this._deathState = new DeathState(this);

            fsmSystem.AddState(this._debutState);
            fsmSystem.AddState(this._idleState);
            fsmSystem.AddState(this._movementState);
            fsmSystem.AddState(this._attackOneSegmentsState);
            fsmSystem.AddState(this._attackTwoSegmentsState);
            fsmSystem.AddState(this._attackThreeSegmentsState);
            fsmSystem.AddState(this._bashState);
            fsmSystem.AddState(this._dodgeState);
            fsmSystem.AddState(this._gethitState);
            fsmSystem.AddState(this._fallDownState);
            fsmSystem.AddState(this._standUpState);
            fsmSystem.AddState(this._deathState);

            // Requires model to be assigned before Awake, since it is read here and in the hp
            // setter.
            _hp = model.healthPoint;
        }

        /// <summary>
        /// Runs after every Awake, so the state objects already exist when the global and starting
        /// states are chosen.
        /// </summary>
        void Start()
        {
            // The handler is removed again in OnDestroy so the Spine state does not keep calling a
            // destroyed role.
            controller.mySkeletonAnimation.state.Event += onSkeletonAnimationEventHandler;

            fsmSystem.globalState = this._globalState;

            // Expects element 0 of the Photon instantiation data to be the nickname string.
            nickname = (string)photonView.instantiationData[0];

            // The local player's role and a master-client computer role both start in Debut.
            // Remote copies start directly in Idle and then follow the state received in
            // OnPhotonSerializeView.
            if (IsMine())
            {
                LocalRole = this;
                LocalRolePosition = controller.myTransform.position;

                fsmSystem.currentState = this._debutState;
                CameraShake(1f, 1f);
                // The owner restores its kill count from GameManager, which RoleDeath stores
                // before requesting resurrection.
                kill = GameManager.Instance.kill;
            }
            else if (IsMasterClientComputer())
            {
                fsmSystem.currentState = this._debutState;
                this.kill = 0;
                UIGame.ShowJoinGame(this.nickname);
            }
            else
            {
                fsmSystem.currentState = this._idleState;
                UIGame.ShowJoinGame(this.nickname);
            }

            // Adding to the list also re-sorts it and reassigns every rank.
            RoleListAdd(this);

            UIGame.RequestUIGameRoleInfo(this);
        }

        // Update is called once per frame
        void Update()
        {
            // Only the owning client reads local keys. Other copies tick the FSM with whatever
            // input state they hold.
            if (IsMine())
            {
                input.InputKey();
            }
            fsmSystem.Update(Time.deltaTime);

            // Runs after the FSM update, so anything it resets is reset only once the states have
            // run for this frame.
            input.InputRestore();

            restoreColor(Time.deltaTime);

            storeLocalRolePosition();

            executeBuff(Time.deltaTime);

            // Runs last so that any vertical movement from the states in this frame is flattened
            // before rendering.
            limitRoleOnTheGround();
        }

        void OnDestroy()
        {
            controller.mySkeletonAnimation.state.Event -= onSkeletonAnimationEventHandler;
            RoleListRemove(this);
        }

        /// <summary>
        /// Hit handling runs on every client that sees the collision. The red flash and hit effect
        /// are local visuals, while damage, knockdown flags and reports are applied only on the
        /// authoritative copy.
        /// </summary>
        void OnTriggerEnter(Collider col)
        {
            if (!IsCanDamage()) return;

            if (col.CompareTag("AttackTrigger")) //被攻击
            {
                var sourceTrigger = col.GetComponent<AttackTrigger>();
                // Ignores the role's own attack triggers.
                if (sourceTrigger != null && sourceTrigger.owner != this)
                {
                    SetColor(Color.red);
                    switch (sourceTrigger.owner.model.hitEffect)
                    {
                        case HitEffect.Hit:
                            ShowEffectObject("effect-hit01", controller.effectPoint.position, Quaternion.identity);
                            break;
                        case HitEffect.Blood:
                            ShowEffectObject("effect-blood01", controller.effectPoint.position, Quaternion.identity);
                            break;
                    }

                    // Only the owner, or the master client for scene-owned roles, changes hp.
                    // Other clients receive the new value through OnPhotonSerializeView.
                    if (IsMine() || IsMasterClientComputer())
                    {
                        attackPosition = sourceTrigger.owner.controller.myTransform.position;

                        // With criticalChance 0.2, a Random.value of 0.2 or below doubles the hit,
                        // so a base damage of 30 becomes 60.
                        bool isCrit = UnityEngine.Random.value <= sourceTrigger.owner.model.criticalChance; //暴击
                        int damageValue = (isCrit ? 2 : 1) * sourceTrigger.GetBaseDamageValue(); //伤害值
                        hp -= damageValue;

                        storeContinuousInjuryValue(damageValue); //记录连续受伤的数值

                        // The checks are ordered. Death takes priority, then the continuous-damage
                        // fall-down, then a Bash fall-down, then a third-segment get-hit. Any
                        // other hit only deducts hp.
                        if (hp <= 0)
                        {
                            // A scene-owned attacker has its kill credited on the master client,
                            // which drives it. A player attacker is credited on its owning client.
                            if (sourceTrigger.owner.photonView.isSceneView)
                            {
                                sourceTrigger.owner.photonView.RPC("PunRPC_Role_ReportKill", PhotonTargets.MasterClient, photonView.viewID);
                            }
                            else
                            {
                                sourceTrigger.owner.photonView.RPC("PunRPC_Role_ReportKill", sourceTrigger.owner.photonView.owner, photonView.viewID);
                            }
                        }
                        else if (_continuousInjuryValue >= model.continuousInjuryThreshold)
                        {
                            isFallDown = true;
                        }
                        else if (sourceTrigger.owner.GetCurrentStateID() == StateID.Bash)
                        {
                            isFallDown = true;
                        }
                        else if (sourceTrigger.owner.GetCurrentStateID() == StateID.AttackThreeSegments)
                        {
                            isGethit = true;
                        }
                        // Sends this role's viewID-bound RPC to the attacker's owner, passing the
                        // attacker's viewID so that client can show the damage number on this
                        // role.
                        if (sourceTrigger.owner.photonView.owner != null)
                        {
                            photonView.RPC("PunRPC_Role_ReportDamage", sourceTrigger.owner.photonView.owner, sourceTrigger.owner.photonView.viewID, damageValue, isCrit);
                        }
                    }
                }
            }
        }
        #endregion

        #region function
        /// <summary>
        /// Dispatches Spine animation events by name to the handlers below. Events with other names
        /// are ignored.
        /// </summary>
        void onSkeletonAnimationEventHandler(Spine.TrackEntry trackEntry, Spine.Event evt)
        {
            switch (evt.Data.Name)
            {
                case RoleAnimationEvent.HIT: //出招判定声明周期
                    onHitEventHandler();
                    break;
                case RoleAnimationEvent.MOVE://允许动态移动
                    onMoveEventHandler(evt.intValue);
                    break;
                case RoleAnimationEvent.COMBOS://连击
                    onCombosEventHandler(evt.intValue);
                    break;
                case RoleAnimationEvent.EFFECT://特效
                    onEffectEventHandler(evt.stringValue, evt.intValue);
                    break;
                case RoleAnimationEvent.SOUND://声音
                    onSoundEventHandler(evt.stringValue);
                    break;
            }
        }

        /// <summary>
        /// Enables the attack trigger that matches the current attack state. In other states a HIT
        /// event does nothing.
        /// </summary>
        void onHitEventHandler()
        {
            switch (GetCurrentStateID())
            {
                case StateID.AttackOneSegments:
                    controller.AttackOneSegmentsTrigger.SetEnable(true);
                    break;
                case StateID.AttackTwoSegments:
                    controller.AttackTwoSegmentsTrigger.SetEnable(true);
                    break;
                case StateID.AttackThreeSegments:
                    controller.AttackThreeSegmentsTrigger.SetEnable(true);
                    break;
                case StateID.Bash:
                    controller.BashTrigger.SetEnable(true);
                    break;
            }
        }

        void onMoveEventHandler(int intValue)
        {
            isAnimationMove = (intValue == 0) ? true : false;
        }

        void onCombosEventHandler(int intValue)
        {
            isCanCombos = (intValue == 0) ? true : false;
        }

        /// <summary>
        /// positionID 0 uses the role's transform, 1 the effect point and 2 the root point. Any
        /// other value leaves the effect at Vector3.zero.
        /// </summary>
        void onEffectEventHandler(string effectResourceName, int positionID)
        {
            var effectPosition = Vector3.zero;
            switch (positionID)
            {
                case 0: //role transform center position
                    effectPosition = controller.myTransform.position;
                    break;
                case 1: //effect point
                    effectPosition = controller.effectPoint.position;
                    break;
                case 2: //root point
                    effectPosition = controller.rootPoint.position;
                    break;
            }
            ShowEffectObject(effectResourceName, effectPosition, Quaternion.identity);
        }

        /// <summary>
        /// Unknown audio names return no clip and are skipped silently.
        /// </summary>
        void onSoundEventHandler(string audioName)
        {
            var audioClip = GlobalRes.Instance.GetAudioClip(audioName);
            if (audioClip != null)
            {
                PlayEffectAudio(audioClip, 1f, 1f);
            }
        }

        /// <summary>
        /// Each frame moves the tint a fraction 5 × deltaTime of the way back to white. At 60 fps
        /// that is about 8% of the remaining difference per frame. The fade stops once GetColor
        /// compares equal to white.
        /// </summary>
        void restoreColor(float deltaTime) //颜色变化恢复
        {
            if (_isSetColor)
            {
                var color = GetColor();
                if (color == Color.white)
                    _isSetColor = false;
                else
                {
                    SetColor(Color.Lerp(color, Color.white, 5f * deltaTime));
                }
            }
        }

        /// <summary>
        /// Keeps the static LocalRolePosition current, because effect and sound culling for other
        /// roles measure distance from it.
        /// </summary>
        void storeLocalRolePosition() //保存本机角色的坐标位置
        {
            if (IsMine())
            {
                LocalRolePosition = controller.myTransform.position;
            }
        }

        /// <summary>
        /// Example: hits of 20 at t=1.0 and 15 at t=1.3 give 35. A hit of 10 at t=2.0 is more than
        /// 0.5 s after the last hit, so the total resets to 10. The window is measured from the
        /// previous hit, so hits spaced under 0.5 s apart keep accumulating indefinitely.
        /// </summary>
        void storeContinuousInjuryValue(int damage)
        {
            if (Time.time - _continuousInjuryTimer < 0.5f)
            {
                _continuousInjuryValue += damage;//记录连续受伤的数值
            }
            else
            {
                _continuousInjuryValue = damage;//记录连续受伤的数值
            }
            _continuousInjuryTimer = Time.time;//记录连续受伤的时间
        }

        void executeBuff(float deltaTime)
        {
            if (_buff != null)
            {
                _buff.Execute(deltaTime);
            }
        }

        /// <summary>
        /// Applied only on the authoritative copy. Remote copies receive the corrected position
        /// through PhotonTransformView.
        /// </summary>
        void limitRoleOnTheGround()
        {
            if (IsMine() || IsMasterClientComputer())
            {
                if (controller.myTransform.position.y != 0)
                {
                    controller.myTransform.position = new Vector3(controller.myTransform.position.x, 0, controller.myTransform.position.z);
                }
            }
        }

        /// <summary>
        /// Does nothing when no UI panel has been attached to this role.
        /// </summary>
        void showExpression(byte index)
        {
            if (ui != null)
            {
                ui.ShowExpression(index);
            }
        }

        void showKill(string nickname)
        {
            UIGame.ShowTipsKill(nickname);
        }
        #endregion

        #region public function
        /// <summary>
        /// Forwards to the FSM, where a transition the current state does not list has no target
        /// state.
        /// </summary>
        public void PerformTransition(TransitionID t)
        {
            fsmSystem.PerformTransition(t);
        }

        /// <summary>
        /// Reads _hp directly, so it reflects the value last synced from the network on remote
        /// copies.
        /// </summary>
        public bool IsRoleDeath()
        {
            return _hp <= 0;
        }

        /// <summary>
        /// Broadcasts the death position to every client through GameManager and network-destroys
        /// the object. The owner saves kill and rank first so they survive into the resurrected
        /// role.
        /// </summary>
        public void RoleDeath()
        {
            GameManager.Instance.photonView.RPC("PunRPC_GameManager_RoleDeath", PhotonTargets.All, controller.myTransform.position);
            PhotonNetwork.Destroy(controller.myGameObject);
            if (IsMine())
            {
                GameManager.Instance.kill = kill;
                GameManager.Instance.rank = rank;
                GameManager.Instance.RequestResurrection();
            }
        }

        public Vector3 GetRoleDirection()
        {
            return isLeftFacing ? Vector3.left : Vector3.right;
        }

        public void Move(Vector3 motion)
        {
            controller.characterController.Move(motion);
        }

        /// <summary>
        /// Returns NullStateID before Start has set a current state.
        /// </summary>
        public StateID GetCurrentStateID()
        {
            return fsmSystem.currentState != null ? fsmSystem.currentState.ID : StateID.NullStateID;
        }

        /// <summary>
        /// Used when applying the synced state. It changes state directly, bypassing transition
        /// rules, and skips the change if the state is already current or no state has been set.
        /// </summary>
        public void SetCurrentStateID(StateID s)
        {
            if (fsmSystem.currentState != null)
            {
                if (!fsmSystem.currentState.ID.Equals(s))
                {
                    fsmSystem.ChangeCurrentState(s);
                }
            }
        }

        /// <summary>
        /// A role cannot take damage while entering, dying, dodging, stunned (Gethit, FallDown,
        /// StandUp), at 0 hp, or while the Invincible buff is active.
        /// </summary>
        public bool IsCanDamage()
        {
            var state = GetCurrentStateID();
            var type = GetBuffType();
            return state != StateID.NullStateID
                   && state != StateID.Debut
                   && state != StateID.Death
                   && state != StateID.Dodge
                   && state != StateID.FallDown
                   && state != StateID.Gethit
                   && state != StateID.StandUp
                   && !IsRoleDeath()
                   && type != BuffType.Invincible;
        }

        /// <summary>
        /// Less strict than IsCanDamage. A role can still pick up props while dodging or knocked
        /// down.
        /// </summary>
        public bool IsCanEatProp()
        {
            var state = GetCurrentStateID();
            return state != StateID.NullStateID
                   && state != StateID.Debut
                   && state != StateID.Death
                   && !IsRoleDeath();
        }

        public bool IsCanDodge()
        {
            return currentDodgeCD >= model.dodgeCD;
        }

        /// <summary>
        /// Scene-owned views are excluded, so a computer role on the master client is never IsMine
        /// even though Photon reports it as owned.
        /// </summary>
        public bool IsMine()
        {
            return photonView.isMine && !photonView.isSceneView;
        }

        /// <summary>
        /// True only for scene-owned roles on the current master client, which is the client that
        /// simulates computer players.
        /// </summary>
        public bool IsMasterClientComputer()
        {
            return photonView.isSceneView && PhotonNetwork.isMasterClient;
        }

        /// <summary>
        /// True when the given position is at or to the left of this role on the x axis.
        /// </summary>
        public bool IsInMineLeft(Vector3 position)
        {
            return (controller.myTransform.position.x - position.x) >= 0;
        }

        /// <summary>
        /// Marks that the skeleton tint was changed, so restoreColor keeps fading it back toward
        /// white.
        /// </summary>
        private bool _isSetColor;
        /// <summary>
        /// Writes all four channels straight to the Spine skeleton, which tints every attachment of
        /// the role.
        /// </summary>
        public void SetColor(Color color)
        {
            controller.mySkeletonAnimation.Skeleton.R = color.r;
            controller.mySkeletonAnimation.Skeleton.G = color.g;
            controller.mySkeletonAnimation.Skeleton.B = color.b;
            controller.mySkeletonAnimation.Skeleton.A = color.a;
            _isSetColor = true;
        }

        public Color GetColor()
        {
            return new Color(controller.mySkeletonAnimation.Skeleton.R, controller.mySkeletonAnimation.Skeleton.G, controller.mySkeletonAnimation.Skeleton.B, controller.mySkeletonAnimation.Skeleton.A);
        }

        public void CameraShake(float duration, float strength)
        {
            GameManager.Instance.cameraManager.Shake(duration, strength);
        }

        public void ShowExpression(byte index)
        {
            showExpression(index);
            photonView.RPC("PunRPC_Role_ShowExpression", PhotonTargets.Others, index);
        }

        /// <summary>
        /// Non-owned roles spawn effects only within 10 units of the local role. Otherwise this
        /// returns null, so callers must check the result before using it.
        /// </summary>
        public EffectObject ShowEffectObject(string name, Vector3 position, Quaternion rotation)
        {
            if (IsMine() || IsInShowEffectRadius(position))
            {
                return EffectObjectPool.Instance.GetEffectObject(name, position, rotation);
            }
            return null;
        }

        /// <summary>
        /// Owned roles play at full volume. Other roles' sounds are scaled by distance to the local
        /// role within SQR_PLAY_SOUND_RADIUS.
        /// </summary>
        public void PlayEffectAudio(AudioClip clip, float volume, float pitch)
        {
            if (IsMine()) {
                ManagerHolder.GetSoundManager.PlayEffect(clip, volume, pitch);
            }
            else {
                ManagerHolder.GetSoundManager.PlayEffectByDistance(clip, volume, pitch, controller.myTransform.position, LocalRolePosition, SQR_PLAY_SOUND_RADIUS);
            }
        }

        public void PlayPetPhrase()
        {
            if (model.petPhrase != null && model.petPhrase.Length > 0)
            {
                // Random.Range with int arguments excludes the upper bound, so any index in
                // petPhrase can be picked.
                PlayEffectAudio(model.petPhrase[UnityEngine.Random.Range(0, model.petPhrase.Length)], 1f, 1f);
            }
        }

        public BuffType GetBuffType()
        {
            return _buff == null ? BuffType.None : _buff.Type();
        }

        /// <summary>
        /// Always exits the old buff and enters a new instance. Calling it with the current type
        /// restarts that buff, and BuffType.None removes the active buff. Types not handled in the
        /// switch also clear it.
        /// </summary>
        public void SetBuffType(BuffType buffType)
        {
            BaseBuff nb = null;
            switch (buffType)
            {
                case BuffType.None:
                    nb = null;
                    break;
                case BuffType.Invincible:
                    nb = new InvincibleBuff(this);
                    break;
            }
            if (_buff != null)
            {
                _buff.Exit();
            }
            _buff = nb;
            if (_buff != null)
            {
                _buff.Enter();
            }
        }
        #endregion

        #region IPunObservable implementation
        /// <summary>
        /// The reader must take values in the same order the writer sends them: state, buff, kill,
        /// hp, facing. Adding a field requires matching changes on both sides.
        /// </summary>
        public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
        {
            if (stream.isWriting)
            {
                stream.SendNext((byte)GetCurrentStateID());
                stream.SendNext((byte)GetBuffType());
                stream.SendNext(kill);
                // _hp is sent raw and received raw, so remote copies bypass the hp clamp.
                stream.SendNext(_hp);

                stream.SendNext(isLeftFacing);
            }
            else
            {
                var stateID = (StateID)stream.ReceiveNext();
                var buffType = (BuffType)stream.ReceiveNext();
                kill = (int)stream.ReceiveNext();
                _hp = (int)stream.ReceiveNext();

                isLeftFacing = (bool)stream.ReceiveNext();

                // Applies the authoritative state and buff after all fields are read. The buff is
                // replaced only on a type change, so an active buff is not restarted on every
                // sync.
                SetCurrentStateID(stateID);
                if (GetBuffType() != buffType)
                {
                    SetBuffType(buffType);
                }
            }
        }
        #endregion

        #region photon rpc function
        [PunRPC]
        public void PunRPC_Role_ReportDamage(int viewID, int damage, bool crit)
        {
            Debug.Log("[Role]: PunRPC_Role_ReportDamage player:" + nickname + " target(viewID):" + viewID + " damage=" + damage + " crit=" + crit);
            var target = GetRole(viewID);
            if (target != null)
            {
                UIGame.ShowDamage(controller.effectPoint.position, damage, crit, IsInMineLeft(target.controller.myTransform.position) ? 1 : -1);
            }
        }

        [PunRPC]
        public void PunRPC_Role_ReportKill(int viewID)
        {
            Debug.Log("[Role]: PunRPC_Role_ReportKill player:" + nickname + " dead(viewID):" + viewID);
            var target = GetRole(viewID);
            if (target != null)
            {
                if (IsMine())
                {
                    showKill(target.nickname);
                }
                // The killer gains half the victim's kills, with a minimum of 1. A victim with 6
                // kills gives 3, and a victim with 0 gives 1.
                int addKillValue = Mathf.RoundToInt(target.kill * 0.5f);
                addKillValue = addKillValue <= 0 ? 1 : addKillValue;
                kill += addKillValue;
            }
        }

        [PunRPC]
        public void PunRPC_Role_ShowExpression(byte index)
        {
            Debug.Log("[Role]: PunRPC_Role_ShowExpression player:" + nickname + " index=" + index);
            showExpression(index);
        }

        [PunRPC]
        public void PunRPC_Role_GetProp(byte propType)
        {
            Debug.Log("[Role]: PunRPC_Role_GetProp " + propType);
            switch ((PropType)propType)
            {
                case PropType.Invincible:
                    {
                        if (IsMine() || IsMasterClientComputer())
                        {
                            SetBuffType(BuffType.Invincible);
                        }
                        UIGame.ShowPropTypeTips(controller.effectPoint.position, "金刚护盾");
                    }
                    break;
                case PropType.Recovery:
                    {
                        if (IsMine() || IsMasterClientComputer())
                        {
                            // Restores half of maximum health. With healthPoint 100 this adds 50,
                            // and the hp setter caps the result at 100.
                            hp += (int)(model.healthPoint * 0.5f);
                        }
                        UIGame.ShowPropTypeTips(controller.effectPoint.position, "回春");
                        var effectObject = ShowEffectObject("effect-recovery01", controller.effectPoint.position, Quaternion.identity);
                        if (effectObject != null)
                        {
                            // When the effect was spawned, it is made to follow the effect point
                            // so it stays on the moving role.
                            effectObject.target = controller.effectPoint;
                        }
                    }
                    break;
            }
        }
        #endregion

        #region 电脑玩家代码
        /// <summary>
        /// The target counts as valid once it has left Debut and while it is neither dead nor at 0
        /// hp. Being knocked down or dodging does not disqualify it.
        /// </summary>
        public bool IsEffectiveComputerTarget()
        {
            if (computerTarget == null)
            {
                return false;
            }
            var currentStateID = computerTarget.GetCurrentStateID();
            return currentStateID != StateID.NullStateID
                && currentStateID != StateID.Debut
                && currentStateID != StateID.Death
                   && !computerTarget.IsRoleDeath();
        }

        /// <summary>
        /// Assumes computerTarget is set. In range means within model.sqrMinDamageDistance (a
        /// squared distance) and facing the target.
        /// </summary>
        public bool IsComputerTargetInAttakeRange()
        {
            return (controller.myTransform.position - computerTarget.controller.myTransform.position).sqrMagnitude <= model.sqrMinDamageDistance && IsFacingComputerTarget();
        }

        /// <summary>
        /// With the target to the right (xOffset ≥ 0), the role must not face left. With the target
        /// to the left, it must face left.
        /// </summary>
        public bool IsFacingComputerTarget()
        {
            var xOffset = computerTarget.controller.myTransform.position.x - controller.myTransform.position.x;
            return !((isLeftFacing == (xOffset >= 0)));
        }

        /// <summary>
        /// Works on a copy so RoleList is untouched. The method removes itself and skips roles in
        /// Debut, Death, no state or at 0 hp, then picks uniformly among the rest. It returns null
        /// when no candidate remains.
        /// </summary>
        public Role GetRamdomTarget()
        {
            if (RoleList != null && RoleList.Count > 1)
            {
                List<Role> list = new List<Role>(RoleList);
                if (list.Contains(this))
                {
                    list.Remove(this);
                }
                Role r = null;
                // Iterating backwards keeps indices valid while removing entries.
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    r = list[i];
                    StateID state = r.GetCurrentStateID();
                    if (state == StateID.NullStateID
                    || state == StateID.Debut
                    || state == StateID.Death
                    || r.IsRoleDeath())
                    {
                        list.RemoveAt(i);
                    }
                }
                if (list.Count > 0)
                {
                    return list[UnityEngine.Random.Range(0, list.Count)];
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Uses the same filtering as GetRamdomTarget. With one candidate it returns that role
        /// directly. Otherwise it pairs each candidate with its squared distance and returns the
        /// first entry after sorting with CompareRole.CompareDistance.
        /// </summary>
        public Role GetNearestDistanceTarget()
        {
            if (RoleList != null && RoleList.Count > 1)
            {
                List<Role> list = new List<Role>(RoleList);
                if (list.Contains(this))
                {
                    list.Remove(this);
                }
                Role r = null;
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    r = list[i];
                    StateID state = r.GetCurrentStateID();
                    if (state == StateID.NullStateID
                    || state == StateID.Debut
                    || state == StateID.Death
                    || r.IsRoleDeath())
                    {
                        list.RemoveAt(i);
                    }
                }
                if (list.Count == 1)
                {
                    return list[0];
                }
                else if (list.Count > 1)
                {
                    List<CompareRole> clist = new List<CompareRole>();
                    CompareRole cr = null;
                    for (int i = list.Count - 1; i >= 0; i--)
                    {
                        cr = new CompareRole();
                        cr.role = list[i];
                        cr.distance = (cr.role.controller.myTransform.position - controller.myTransform.position).sqrMagnitude;
                        clist.Add(cr);
                    }
                    clist.Sort(CompareRole.CompareDistance);
                    return clist[0].role;
                }
                return null;
            }
            return null;
        }
        #endregion

        #region static function
        /// <summary>
        /// Compared against the static LocalRolePosition, so on every client the radius is centred
        /// on that client's own role.
        /// </summary>
        public static bool IsInShowEffectRadius(Vector3 effectPosition)
        {
            return (effectPosition - LocalRolePosition).sqrMagnitude < SQR_SHOW_EFFECT_RADIUS;
        }

        /// <summary>
        /// Returns null for colliders not tagged "Role".
        /// </summary>
        public static Role GetRole(Collider col)
        {
            if (col.CompareTag("Role"))
            {
                return col.GetComponent<Role>();
            }
            return null;
        }

        /// <summary>
        /// Returns null when no PhotonView has this viewID or the view has no Role component.
        /// </summary>
        public static Role GetRole(int viewID)
        {
            Role role = null;
            var view = PhotonView.Find(viewID);
            if (view != null)
            {
                role = view.GetComponent<Role>();
            }
            return role;
        }

        /// <summary>
        /// 角色列表
        /// </summary>
        /// <param name="role"></param>
        public static void RoleListAdd(Role role)
        {
            if (RoleList == null)
            {
                RoleList = new List<Role>();
            }

            // Duplicates are ignored, so calling this twice for the same role neither adds it
            // twice nor re-sorts.
            if (RoleList.Contains(role) == false)
            {
                RoleList.Add(role);
                RoleListSort();
            }

            Debug.Log("[Role]: RoleList Count=" + RoleList.Count);
        }

        /// <summary>
        /// Removing a role re-sorts the list, so the remaining roles' ranks close the gap.
        /// </summary>
        public static void RoleListRemove(Role role)
        {
            if (RoleList == null)
            {
                RoleList = new List<Role>();
            }

            if (RoleList.Contains(role) == true)
            {
                RoleList.Remove(role);
                RoleListSort();
            }

            Debug.Log("[Role]: RoleList Count=" + RoleList.Count);
        }

        /// <summary>
        /// Sorts with CompareRole.CompareKill and then numbers the roles from 1. With three roles,
        /// the first after sorting gets rank 1 and the last gets rank 3.
        /// </summary>
        public static void RoleListSort()
        {
            if (RoleList != null && RoleList.Count > 0)
            {
                RoleList.Sort(CompareRole.CompareKill);
                for (int i = 0, max = RoleList.Count; i < max; i++)
                {
                    RoleList[i].rank = i + 1;
                }
            }
        }
        #endregion
    }
}
