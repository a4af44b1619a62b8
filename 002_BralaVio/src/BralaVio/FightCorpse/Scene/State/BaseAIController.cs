/*
 * Per-step AI for a character that hunts the nearest living entry of a shared list. Awake prepares
 * a rigidbody with rotation and height frozen, plus a capsule collider; Start registers monsters,
 * or characters whose enemy tag is "Player", in the static monsterList and runs a first
 * FindTarget. DoAI, throttled by nextAITime, validates the target and lets CheckAttack pick attack
 * or trace by distance. It stops the previous action when the state changes, then moves or
 * attacks; without a valid target it idles and searches again.
 */
using UnityEngine;
using BralaVio.FightCorpse.Scene.Characters;
using BrateLix.Scene.VO;
using System.Collections.Generic;
using BrateLix.Scene.Characters;

namespace BralaVio.FightCorpse.Scene.State
{
    public class BaseAIController : BaseCharacterState
    {

        public float moveSpeed;
        public bool isActive;
        public bool canMove = true;

        public bool isMonster = true;
        /// <summary>
        /// CheckAttack compares the target distance with this: within it the character attacks,
        /// beyond it it traces.
        /// </summary>
        public float attackDistance;

        /// <summary>
        /// Limits FindTarget only while isActive is false; once a target has been picked isActive
        /// stays true and players at any distance qualify. Infinity means no limit.
        /// </summary>
        public float traceDistance = float.PositiveInfinity;
        protected float miniAttackDistance = 0.5f;

        /// <summary>
        /// Seconds added to nextAITime after each DoAttack, i.e. the pause between attacks.
        /// </summary>
        public float attackSpeed;

        private CapsuleCollider attackCollider;


        //行为状态
        public enum ActionState
        {
            NULL,
            trace,
            attack,
            idle
        }
        /// <summary>
        /// CheckAttack copies actionState into prevActionState before choosing the new one, so DoAI
        /// can stop the old action on a change.
        /// </summary>
        protected ActionState actionState;
        protected ActionState prevActionState;

        /// <summary>
        /// DoAI does nothing until Time.time passes this.
        /// </summary>
        protected float nextAITime;

        /// <summary>
        /// Static, so setting it pauses every AI controller at once.
        /// </summary>
        public static bool isStop = false;

        /// <summary>
        /// FindTarget in this class searches playerList; monsterList is filled in Start and read by
        /// subclasses and AttackController. Searches skip null and dead entries.
        /// </summary>
        public static List<Character> playerList = new List<Character>();
        public static List<Character> monsterList = new List<Character>();

        protected Character curTarget;
        public Character followTarget;


        protected LayerMask _enmenyLayer;

        public LayerMask EnmenyLayer
        {
            get
            {
                return this._enmenyLayer;
            }

            set
            {
                this._enmenyLayer = value;
            }
        }

        protected string _enmenyTag;

        public string EnmenyTag
        {
            get
            {
                return this._enmenyTag;
            }

            set
            {
                this._enmenyTag = value;
            }
        }

        /// <summary>
        /// moveConstraints freezes rotation and Y; stopMoveConstraints also freezes X and Z so
        /// physics cannot push a standing character. They are static and rewritten with the same
        /// values in every Awake.
        /// </summary>
        public static RigidbodyConstraints moveConstraints;
        public static RigidbodyConstraints stopMoveConstraints;

        protected void Awake()
        {
            moveConstraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
            stopMoveConstraints = moveConstraints | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;

            if (rigidbody == null)
                gameObject.AddComponent<Rigidbody>();

            // The character starts stopped, with gravity on and all position axes locked until
            // DoMove switches to moveConstraints.
            rigidbody.useGravity = true;
            gameObject.rigidbody.freezeRotation = true;
            rigidbody.constraints = stopMoveConstraints;
           
            // An existing CapsuleCollider is kept; otherwise a 2-unit capsule of radius 0.4
            // centred at y 1 spans from the object's origin up to height 2.
            attackCollider = gameObject.GetComponent<CapsuleCollider>();
            if (attackCollider == null)
            {
                attackCollider = gameObject.AddComponent<CapsuleCollider>();
                attackCollider.radius = 0.4f;
                attackCollider.height = 2f;
                attackCollider.center = new Vector3(0, 1, 0);
            }
        }
    

        protected void Start()
        {
            if ((owner.DataVo.LType == LiveThingType.Monster) || (owner.EnmenyTag == "Player"))
            {
                monsterList.Add(this.GetComponent<BrateLix.Scene.Characters.CharacterTran>().character);
            }

            // Seeds curTarget so the first DoAI can act; if nothing is found, the first pass is
            // delayed by 1 s.
            this.FindTarget();
        }


        protected void FixedUpdate()
        {
            if (isStop)
                return;
            
            
            this.DoAI();
        }

        /// <summary>
        /// Example with attackDistance 2: a target at 3 units gives trace, so DoMove runs and
        /// nextAITime stays at now, repeating every step. At 1.5 units it attacks, and DoAttack's
        /// now + attackSpeed overrides CheckAttack's 0.1 s.
        /// </summary>
        public virtual void DoAI()
        {
            if (!this.owner.IsDeath)
            if (Time.time > this.nextAITime)
            {
                if (this.CheckTarget())
                {
                    this.CheckAttack();

                    if (prevActionState != actionState)
                    {
                        if (prevActionState == ActionState.attack)
                        {
                            this.owner.StopAttack();
                        }
                        if (prevActionState == ActionState.trace)
                        {
                            this.StopMove();
                        }
                    }
                    // Reset so the next change test compares only against the value CheckAttack
                    // saves in that call.
                    prevActionState = ActionState.NULL;

                    if (actionState == ActionState.trace)
                    {
                        this.DoMove();
                        this.nextAITime = Time.time;
                    }
                    else if (actionState == ActionState.attack)
                    {
                        this.DoAttack();
                    }
                }
                else
                {
                    if (prevActionState != actionState)
                    {
                        if (prevActionState == ActionState.attack)
                        {
                            this.owner.StopAttack();
                        }
                        if (prevActionState == ActionState.trace)
                        {
                            this.StopMove();
                        }
                    }
                    this.DoIdle();
                }
            }
        }

        /// <summary>
        /// Drops the target, stops moving and attacking, then searches again; an empty search
        /// pushes the next pass back 1 s.
        /// </summary>
        protected void DoIdle()
        {
            this.curTarget = null;
            this.StopMove();
            this.owner.StopAttack();
            this.FindTarget();
        }

        /// <summary>
        /// Turns to face the target, triggers the owner's attack, and waits attackSpeed seconds
        /// before the next AI pass.
        /// </summary>
        protected void DoAttack()
        {
            base.transform.LookAt(this.curTarget.transform);
            this.owner.DoAttack();
            this.nextAITime = Time.time + this.attackSpeed;
        }

        /// <summary>
        /// When canMove is false nothing happens and the axes stay locked. Otherwise X and Z are
        /// unfrozen only if needed, and steering is left to owner.DoMove.
        /// </summary>
        protected void DoMove()
        {
            if (canMove == false)
                return;

            if (rigidbody.constraints != moveConstraints)
            {
                rigidbody.constraints = moveConstraints;
            }
            this.owner.DoMove(curTarget.transform.position);
        }

        /// <summary>
        /// Velocity is zeroed and the axes relocked only when the body is moving and not kinematic;
        /// the owner and the animation are then stopped and set to idle.
        /// </summary>
        public virtual void StopMove()
        {
            if (this.rigidbody != null)
            {
                if (this.rigidbody.velocity != Vector3.zero && !this.rigidbody.isKinematic)
                {
                    this.rigidbody.velocity = Vector3.zero;
                    rigidbody.constraints = stopMoveConstraints;
                }
            }
            this.owner.StopMove();

            if (this.animationContrl != null)
            {
                this.animationContrl.StopMove();
                this.animationContrl.Idle();
            }
        }

        /// <summary>
        /// A target counts as valid when it is set, still has a transform and is alive.
        /// </summary>
        protected bool CheckTarget()
        {
            if (this.curTarget != null && this.curTarget.transform != null && this.curTarget.IsDeath==false)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Requires a non-null curTarget, which DoAI guarantees by calling CheckTarget first.
        /// Choosing attack also pushes the next pass back 0.1 s.
        /// </summary>
        protected void CheckAttack()
        {
            this.prevActionState = this.actionState;
            float distance = Vector3.Distance(base.transform.position, curTarget.transform.position);
            if (distance <= this.attackDistance && this.curTarget.IsDeath==false)
            {
                this.actionState = ActionState.attack;
                this.nextAITime = Time.time + 0.1f;
            }
            else
            {
                this.actionState = ActionState.trace;
            }
        }

        public virtual void FindTarget()
        {
            // Example while inactive with traceDistance 10: players at 12 and 8 yield the one at
            // 8. After that isActive is true, so a player at 50 can be chosen later.
            float dis = float.PositiveInfinity;
            float temp = float.PositiveInfinity;
            this.curTarget = null;

            foreach (Character target in playerList)
            {
                if (target != null && target.transform != null && target.IsDeath == false)
                {
                    temp = Vector3.Distance(target.transform.position, base.transform.position);
                    if (this.isActive == false && this.traceDistance < temp)
                        continue;

                    if (temp < dis)
                    {
                        dis = temp;
                        this.curTarget = target;
                        this.isActive = true;
                    }
                }
            }

            if (this.curTarget == null)
            {
                this.nextAITime = Time.time + 1.0f;
            }
            else
            {
                this.isActive = true;
            }
        }

        /// <summary>
        /// Movement is halted before the base lock runs.
        /// </summary>
        public override void Lock()
        {
            this.StopMove();
            base.Lock();
        }

        /// <summary>
        /// Movable constraints are restored only when this component is enabled and has a
        /// rigidbody.
        /// </summary>
        public override void UnLock()
        {
            if (this.enabled && this.rigidbody != null)
            {
                rigidbody.freezeRotation = true;
                rigidbody.constraints = moveConstraints;
            }
            base.UnLock();
        }
    }
}
