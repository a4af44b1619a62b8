/*
 * Physics-driven movement and facing for a character. Callers set the move direction with
 * DoMoveByJoy and the facing with AttackRoteTo or LookTo. Unless stopRun is set, FixedUpdate
 * pushes the rigidbody toward movementDirection times moveSpeed on the horizontal plane and eases
 * the rotation toward lookAtTarget. It also plays the run or stop animation and, while moving,
 * reports the tile position through OnPositionUpdateDelegateEvent. Lock zeroes direction and
 * velocity.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.Scene.State
{
    public class CharacterMoveState : BaseCharacterState
    {
        public Vector3 movementTarget;
        public Vector3 movementDirection;
        public Vector3 attackDirection;
        private Vector3 moveDirect;
        public Quaternion lookAtTarget; //面向的朝向        
        public Quaternion attackDirect; //攻击方向
        public bool attackRote; //攻击转向

        private Vector3 movement;
        public bool isMoving;
        public bool isFiring;

        public int currentPathIndex;
        public int moveAnlge;

        private CharacterMoveType _mCharacterMoveType;

        private float roteSpeed = 10.0f; //角色转向速度
        public float moveSpeed;

        Vector3 targetVelocity = Vector3.zero;
        int curPathIndex;

        private OnPositionUpdateDelegateEvent _onPositionUpdateDelegateEvent;

        public OnPositionUpdateDelegateEvent OnPositionUpdateDelegateEvent { get { return _onPositionUpdateDelegateEvent; } set { _onPositionUpdateDelegateEvent = value; } }

        /// <summary>
        /// Full owner speed only for RUN while not firing, half otherwise; for example 6 becomes 3.
        /// isFiring is read only when this is set.
        /// </summary>
        public CharacterMoveType CharacterMoveType
        {
            get
            {
                return _mCharacterMoveType;
            }
            set
            {
                _mCharacterMoveType = value;

                if (_mCharacterMoveType == CharacterMoveType.RUN && !isFiring)
                {
                    moveSpeed = owner.moveSpeed;
                }
                else
                {
                    moveSpeed = owner.moveSpeed / 2;
                }
            }
        }

        protected void Start()
        {
            // Starts at rest, facing its current rotation, with no attack angle.
            moveSpeed = owner.moveSpeed;

            attackDirect = Quaternion.identity;
            movementTarget = transform.position;
            lookAtTarget = transform.rotation;
            moveAnlge = TileUtil.STOP_ATTACK;
            movementDirection = Vector3.zero;
        }

        private void FixedUpdate()
        {
            if (!stopRun)
            {
                // Velocity matching: a desired (6,0,0) against a current (2,-1,0) gives (4,1,0),
                // and under gravity the y is cleared to (4,0,0). That difference times 50 is
                // applied as acceleration, so the body converges on the desired velocity instead
                // of being set to it.
                targetVelocity = movementDirection * moveSpeed;

                // Apply a force that attempts to reach our target velocity
                targetVelocity.y = 0.0f;
                targetVelocity -= rigidbody.velocity;
                if (rigidbody.useGravity)
                {
                    targetVelocity.y = 0.0f;
                }
                rigidbody.AddForce(targetVelocity * 50, ForceMode.Acceleration);

                if (transform.rotation != lookAtTarget)
                {
                    // At roteSpeed 10 and a 0.02 s step, each step covers 20% of the remaining
                    // angle.
                    transform.rotation = Quaternion.Slerp(transform.rotation, lookAtTarget, roteSpeed * Time.deltaTime);
                }

                //直走方向改变，同时, 方向摇杆上有输入信号
                if (isMoving || movementDirection != Vector3.zero)
                {
                    if (animationContrl != null)
                        animationContrl.Move(BrateLix.Scene.Animations.MOVE_TYPE.RUN);

                    if (_onPositionUpdateDelegateEvent != null)
                        _onPositionUpdateDelegateEvent(TileUtil.changePixsToTile(transform.position)); 
                }
                else
                {
                    if (animationContrl != null)
                        animationContrl.StopMove();
                }
            }
        }

        public void SetSpeed(float speed)
        {
            this.moveSpeed = speed;
        }

        public virtual void DoMoveByJoy(Vector3 dir)
        {
            // The direction is normalized, so stick magnitude does not change speed. While
            // attackRote is set, or when the input is zero, the facing is left alone.
            movementDirection = dir;
            movementDirection = movementDirection.normalized;

            //设置角色的朝向
            if (!attackRote && movementDirection != Vector3.zero)
            {
                lookAtTarget = Quaternion.LookRotation(movementDirection, Vector3.up);
            }
        }

        public virtual void AttackRoteTo(float rote)
        {
            // The angle is truncated to whole degrees (45.9 gives 45). It is ignored when it
            // equals STOP_ATTACK or attackRote is off, and otherwise snaps the rotation instead of
            // easing it.
            int r = (int)rote;
            if (r != TileUtil.STOP_ATTACK && attackRote)
            {
                attackDirect = Quaternion.Euler(0, r, 0);;
                attackDirection = attackDirect * Vector3.forward;
                lookAtTarget = attackDirect;
                transform.rotation = lookAtTarget;
            }
        }


        //对准某个目标
        public virtual void LookTo(Vector3 point)
        {
            // The point is flattened to this object's height so only yaw changes. A point straight
            // above or below is skipped.
            Vector3 target = new Vector3(point.x, transform.position.y, point.z);
            if (target != transform.position)
            {
                lookAtTarget = Quaternion.LookRotation(target - transform.position);
                transform.rotation = lookAtTarget;
            }
        }

        public override void Lock()
        {
            base.Lock();
            // Direction is cleared first so the next FixedUpdate does not push again.
            movementDirection = Vector3.zero;
            //需要锁住物体的速度,要不还是会动
            if (rigidbody != null && !rigidbody.isKinematic)
            {
                rigidbody.velocity = Vector3.zero;
            }
            //停止动画
            isMoving = false;
            animationContrl.StopMove();
        }

        public virtual void SetPosition(Vector3 targetPosition)
        {
        }
    }
}
