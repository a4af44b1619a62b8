/*
 * Drives the player's main attack from the attack joystick and the skill buttons. Awake hooks into
 * the scene's Joystick, takes its joystickAttack, and registers OnUseSkill as the skill-button
 * callback. On each physics step where main attack is not locked, DoHalfAutoAttack checks whether
 * the stick is held. If it is, the controller keeps the nearest living monster in range from
 * BaseAIController.monsterList, faces it, and sends the resulting yaw through SendFireStatus.
 * Releasing the stick sends TileUtil.STOP_ATTACK once, and LockInput and UnLockInput gate the
 * whole loop through canMainAttack.
 */
using UnityEngine;
using BrateLix.HUD;
using BralaVio.FightCorpse.Scene.Characters.Player;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.Skill;
using BralaVio.FightCorpse.Scene.Characters;
using BrateLix.Scene.Characters;
using BralaVio.FightCorpse.HUD.Windows;

namespace BralaVio.FightCorpse.Scene.State
{
    public class AttackController : BaseCharacterState
    {
        /// <summary>
        /// Only CanSeeTarget reads seeAngle and attackDistance; the angle is applied on both sides
        /// of the facing, so 90 reaches straight left and straight right.
        /// </summary>
        private float seeAngle = 90.0f;
        private float attackDistance = 30.0f;   //攻击距离

        /// <summary>
        /// Scratch value holding the nearest accepted distance during FindAttackTarget; it is reset
        /// to infinity at the start of every scan.
        /// </summary>
        float minDistance = float.PositiveInfinity;
    
        private PlayerCharacter mPlayerCharacter;
        private Transform spawnPoint;
        private bool isFire = false;
        private bool isJinZhan = false;
        private JoystickThumb joystickAttack;

        /// <summary>
        /// LockInput with ATTACK_MAIN clears this and UnLockInput sets it. While it is false,
        /// FixedUpdate does nothing and OnUseSkill ignores button presses.
        /// </summary>
        private bool canMainAttack = true;

        /// <summary>
        /// Yaw in degrees handed to SendFireStatus, or the TileUtil.STOP_ATTACK marker when nothing
        /// should fire.
        /// </summary>
        private float AttackAngle;

        /// <summary>
        /// Last stick position accepted by DoMenulAttack; it is reset to zero on release, so the
        /// next touch registers as a change.
        /// </summary>
        private Vector2 lastAttackPos;

        private InputType mLockInputType;

        public AttackType _attackType;
        /// <summary>
        /// Every mode except Menual freezes the attack stick (canMove false). The setter
        /// dereferences joystickAttack, so it may only be used after Awake has run.
        /// </summary>
        public AttackType AttackType
        {
            get
            {
                return this._attackType;
            }
            set
            {
                if (value != AttackType.Menual)
                {
                    joystickAttack.canMove = false;
                }
                else
                {
                    joystickAttack.canMove = true;
                }

                this._attackType = value;
            }
        }

        private Transform tr;

        /// <summary>
        /// Timestamps compared against Time.time; lastRoteTime limits manual angle updates to one
        /// per 0.05 s.
        /// </summary>
        float lastRoteTime = 0;
        float lastJinZhanTime = 0;
        float lastResetTime = 0;

        /// <summary>
        /// Needs a PlayerCharacter on the same object and a Joystick in the scene; if
        /// FindObjectOfType finds none, the following dereference throws.
        /// </summary>
        public void Awake()
        {
            tr = transform;
            
            //免得一进入游戏就攻击
            AttackAngle = TileUtil.STOP_ATTACK;
            lastAttackPos = Vector2.zero;

            mPlayerCharacter = GetComponent<PlayerCharacter>();

            mPlayerCharacter.attackPanel = GameObject.FindObjectOfType<Joystick>();
            joystickAttack = mPlayerCharacter.attackPanel.joystickAttack;
            // Assignment rather than += replaces any earlier callback on the panel, so this
            // controller alone receives skill presses until Unload clears it.
            mPlayerCharacter.attackPanel.DoAttackActionDelegateEvent = new DoAttackActionDelegateEvent(OnUseSkill);
            // Copied once here: DoHalfAutoAttack uses this copy, while FindAttackTarget reads the
            // RoleManager value afresh on every scan.
            att_distan = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.att_distan;


        }

        /// <summary>
        /// Ignored while main attack is locked or a skill is already running. Otherwise it clears
        /// isInFire, casts, starts the button's cooldown display, and shows the skill name when
        /// both the window and the SkillVo are found.
        /// </summary>
        public void OnUseSkill(SkillButton btn)
        {
            if (!canMainAttack)
                return;

            if (mPlayerCharacter.isInSkill == true)
                return;

            this.mPlayerCharacter.isInFire = false;
            this.mPlayerCharacter.UserSkill(btn.SkillId, btn.level);
            btn.ShowCD();

            tips = HUDManager.Instance.ShowWindow("SkillNameTips");
            if (tips != null)
            {
                SkillVo vo = SkillManager.Instance.GetSkillVOByTypeId(btn.SkillId);
                if (vo != null)
                {
                    skillTip = tips.GetComponent<SkillNameTips>();
                    skillTip.SkillName(vo.name);
                }

            }
            
        }


        /// <summary>
        /// Targeting runs on the physics step. During a lock nothing here sends a stop status,
        /// because LockInput already sent one.
        /// </summary>
        public void FixedUpdate()
        {
            if (!canMainAttack)
                return;
            this.DoHalfAutoAttack();
        }

        /// <summary>
        /// Aims by stick direction: while held, it fires on every call, but the angle changes only
        /// when the stick moved and at least 50 ms passed since the last change. On release it
        /// resets the angle and position and stops firing.
        /// </summary>
        private void DoMenulAttack()
        {
            if (joystickAttack.mPressed)
            {
                //这里角度变化不设置，这样能防止点击改变攻击角度，只有手指移动才改变
                if (lastAttackPos != joystickAttack.position && Time.time > lastRoteTime + 0.05f)
                {
                    lastAttackPos = joystickAttack.position;
                    AttackAngle = TileUtil.GetFireAngle(lastAttackPos);
                    lastRoteTime = Time.time;
                }
                this.DoFire();
            }
            else
            {
                AttackAngle = TileUtil.STOP_ATTACK;
                lastAttackPos = Vector2.zero;
                this.StopFire();
            }
        }

        /// <summary>
        /// Example with att_distan 10: a monster at 8 units is faced, AttackAngle becomes the yaw
        /// toward it, and fire is sent. If it drifts to 12, curTarget is dropped and the next step
        /// rescans at once. With no target, the last AttackAngle keeps being sent.
        /// </summary>
        private void DoHalfAutoAttack()
        {
            if (joystickAttack.mPressed)
            {
                // A rescan happens when there is no target or once per second, so a closer monster
                // can replace the current one at most each second.
                if (curTarget == null || Time.time >= lastFindTargetTime + 1.0f)
                {
                    lastFindTargetTime = Time.time;
                    FindAttackTarget();
                }
                   
                if (curTarget != null && curTarget.IsDeath == false)
                {
                    distance = Vector3.Distance(curTarget.transform.position, tr.position);
                    if (distance <= att_distan)
                    {
                        //让角色面对目标
                        mPlayerCharacter.LookTo(curTarget.transform.position);
                        Vector3 v = curTarget.transform.position - tr.position;
                        AttackAngle = TileUtil.GetRotation(v, Vector3.forward);
                    }
                    else
                    {
                        curTarget = null;
                    }

                }
                // True only when a target survived this step's range check.
                this.mPlayerCharacter.isLockTarget = curTarget != null;
                this.DoFire();
            }
            else
            {
                // On release the angle is seeded with the current facing, so a later press with
                // nothing in range fires straight ahead.
                AttackAngle = tr.rotation.eulerAngles.y;
                this.StopFire();
            }
        }


        private void DoFire()
        {
            this.isFire = true;
            this.mPlayerCharacter.SendFireStatus(AttackAngle);
        }

        /// <summary>
        /// The isFire guard sends the stop status once per release rather than every step. It also
        /// drops the target, so the next press starts with a fresh scan.
        /// </summary>
        private void StopFire()
        {
            if (this.isFire == true)
            {
                curTarget = null;
                this.mPlayerCharacter.isLockTarget = false;
                this.mPlayerCharacter.SendFireStatus(TileUtil.STOP_ATTACK);

                this.isFire = false;
            }
        }

        /// <summary>
        /// Yaw in degrees on the XZ plane, measured from +Z toward +X; for example (1,0,1) gives 45
        /// and (0,0,-1) gives 180.
        /// </summary>
        static public float HorizontalAngle(Vector3 direction)
        {
            return Mathf.Atan2(direction.x, direction.z) * 180 / Mathf.PI;
        }

        private void OnReset()
        {
            
        }

        private void OnSetAttackType(AttackType type)
        {
            mPlayerCharacter.SetAttackType(type);
        }

        /// <summary>
        /// Flags are tested as a bitmask, so one call can lock both. ATTACK_MAIN stops the loop and
        /// sends STOP_ATTACK immediately, since FixedUpdate will no longer reach StopFire.
        /// ATTACK_GUNDONG is only accumulated into mLockInputType.
        /// </summary>
        public void LockInput(InputType value)
        {
            if ((value & InputType.ATTACK_MAIN) == InputType.ATTACK_MAIN)
            {
                this.canMainAttack = false;
                this.AttackAngle = TileUtil.STOP_ATTACK;
                this.mPlayerCharacter.SendFireStatus(this.AttackAngle);
            }

            if ((value & InputType.ATTACK_GUNDONG) == InputType.ATTACK_GUNDONG)
            {
                this.mLockInputType |= InputType.ATTACK_GUNDONG;
            }
        }

        /// <summary>
        /// Reacts only to ATTACK_MAIN; bits accumulated in mLockInputType are left as they are.
        /// </summary>
        public void UnLockInput(InputType value)
        {
            if ((value & InputType.ATTACK_MAIN) == InputType.ATTACK_MAIN)
            {
                this.canMainAttack = true;
            }
        }

        /// <summary>
        /// Detaches both panel callbacks so the Joystick stops calling into this component; call it
        /// before the component goes away.
        /// </summary>
        public void Unload()
        {
            mPlayerCharacter.attackPanel.DoAttackActionDelegateEvent = null;
            mPlayerCharacter.attackPanel.DoJinZhanAction = null;
        }

        private float att_distan;
        float distance = 0.0f;
        private Character curTarget = null;
        float lastFindTargetTime = 0.0f;
        private GameObject tips;
        private SkillNameTips skillTip;
        //寻找攻击目标
        private void FindAttackTarget()
        {
            // Linear scan that keeps the closest living entry within range whose GameObject is
            // tagged "Monster"; entries with a null tr are skipped. On equal distances the earlier
            // entry wins, and if nothing qualifies curTarget stays null.
            curTarget = null;
            GameObject enemyGameObject = null;
            minDistance = float.PositiveInfinity;
            foreach (Character target in BaseAIController.monsterList)
            {
                if (target.tr != null && target.IsDeath==false)
                {
                    distance = Vector3.Distance(target.transform.position, tr.position);
                    if (distance > BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.att_distan)
                        continue;

        
                    // An untagged entry that is closer does not lower minDistance. For example,
                    // untagged at 5 and tagged at 7 still selects the one at 7.
                    if (distance < minDistance)
                    {
                        enemyGameObject = target.transform.gameObject;
                        if (enemyGameObject.tag == "Monster")
                        {
                            curTarget = target;
                            if (curTarget.IsDeath == true)
                                curTarget = null;
                            else
                            minDistance = distance;                        
                        }
                    }
                }
            }
        }

        /// <summary>
        /// On the XZ plane, tests whether the target lies in either of two triangles. Both share
        /// this position and the point attackDistance ahead; the third corner is the point
        /// attackDistance out at yaw minus or plus seeAngle. With 90 and 30 the union is the
        /// triangle joining left 30, right 30 and forward 30. Height is ignored.
        /// </summary>
        private bool CanSeeTarget(BrateLix.Scene.Characters.Character target)
        {
            float attackDistance = this.attackDistance;
            Quaternion rotation = this.transform.rotation;
            Vector3 pos = transform.position + (rotation * Vector3.forward * attackDistance);

            Quaternion r1 = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y - seeAngle, transform.rotation.eulerAngles.z);
            Quaternion r2 = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y + seeAngle, transform.rotation.eulerAngles.z);
            Vector3 pos1 = transform.position + (r1 * Vector3.forward * attackDistance);
            Vector3 pos2 = transform.position + (r2 * Vector3.forward * attackDistance);

            if (isINTriangle(target.transform.position, transform.position, pos1, pos) || isINTriangle(target.transform.position, transform.position, pos2, pos))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Half the absolute shoelace sum of three 2D points; for example (0,0), (2,0), (0,2) gives
        /// 2.
        /// </summary>
        private float triangleArea(float v0x, float v0y, float v1x, float v1y, float v2x, float v2y)
        {
            return Mathf.Abs((v0x * v1y + v1x * v2y + v2x * v0y - v1x * v0y - v2x * v1y - v0x * v2y) / 2.0F);
        }
        //判断是否在三角形内
        private bool isINTriangle(Vector3 point, Vector3 v0, Vector3 v1, Vector3 v2)
        {

            // Uses z as the 2D y. The point is inside or on an edge when the three sub-triangles
            // it forms add up to the whole. For triangle (0,0),(2,0),(0,2): point (0.5,0.5) gives
            // 0.5+0.5+1 = 2, so inside; point (2,2) gives 2+2+2 = 6, so outside.
            float ax = point.x;

            float ay = point.z;

            float px = v0.x;

            float py = v0.z;

            float qx = v1.x;

            float qy = v1.z;

            float rx = v2.x;

            float ry = v2.z;

            //向量三角形面积计算

            float xS = triangleArea(px, py, qx, qy, rx, ry);

            float xS1 = triangleArea(px, py, qx, qy, ax, ay) + triangleArea(px, py, ax, ay, rx, ry) + triangleArea(ax, ay, qx, qy, rx, ry);

            // The 0.01 tolerance is an absolute area and does not scale with the triangle's size.
            if (Mathf.Abs(xS - xS1) <= 0.01f)

                return true;

            return false;

        }
    }
}
