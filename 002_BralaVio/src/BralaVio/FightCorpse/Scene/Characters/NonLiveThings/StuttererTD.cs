/*
 * Fixed turret-like monster. It sits on the Robot layer and is listed in
 * BaseAIController.playerList. Start clears canMove so the base freezes its body, then overrides
 * the AI stats. RotateTo sets a target rotation for the child updateGO. Update slerps the child
 * toward it and pins the object to its spawn position, and IsAiming accepts angles under 5
 * degrees. OnDie skips the base death, so there is no kill count or drop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.Characters.Monster;
using BralaVio.FightCorpse.Scene.State;
using BralaVio.FightCorpse.Utils;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene.Map;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.Skill;
using BralaVio.FightCorpse.Audio;
namespace BralaVio.FightCorpse.Scene.Characters.NonLiveThings
{
    public class StuttererTD : MonsterCharacter
    {
        Transform updateGO;
        Vector3 pos;
        public Quaternion lookAtTarget;
        public StuttererTD()
        { }

        public override void Awake()
        {
            SphereCollider sc = base.GetComponent<SphereCollider>();
            if (sc == null)
            {
                sc = base.gameObject.AddComponent<SphereCollider>();
            }

            // Radius 0.5 with the centre raised by the radius, so the sphere rests on the object's
            // origin.
            sc.radius = 0.5f;


            sc.center = new Vector3(0, sc.radius, 0);

            this.gameObject.layer = LayerMask.NameToLayer("Robot");
            updateGO = transform.FindChild("100801000001_a_skin");
            base.Awake();
            // Set again because base.Awake switches the layer to Monster.
            gameObject.layer = LayerMask.NameToLayer("Robot");

            // Spawn position that Update restores every frame.
            pos = this.transform.position;
            BaseAIController.playerList.Add(this);
        }

        public override void DoAttack()
        {

            int maxLength = _skillList.Count;
            if (maxLength > 0)
            {
                int index = (int)UnityEngine.Random.Range(0, maxLength);
                if (index >= maxLength)
                {
                    index = maxLength - 1;
                }

                UserSkill(_skillList[index]);
            }
        }
        public override void Start()
        {
            // Must be cleared before base.Start, which freezes the rigidbody when canMove is
            // false.
            mEnemyMovementAI.canMove = false;
            base.Start();
            // These replace the stats base.Start copied from MonsterVo.
            mEnemyMovementAI.moveSpeed = 8;
            mEnemyMovementAI.attackDistance = 10;
            mEnemyMovementAI.attackSpeed = 0.5f;
        }

        public override void RotateTo(UnityEngine.Vector3 targetPosition, Vector3 pos, float speed)
        {
            targetPosition.y = updateGO.transform.position.y;
            if (updateGO.position != targetPosition)
            {

                // Only the child turns. Its forward points from the target toward the child, the
                // same direction IsAiming compares.
                lookAtTarget =
                Quaternion.LookRotation(updateGO.position - targetPosition, Vector3.up);
            }
        }
        public void Update()
        {
            if (updateGO.rotation != lookAtTarget)
            {
                // Moves a fraction 5 times deltaTime toward the target each frame.
                updateGO.rotation = Quaternion.Slerp(updateGO.rotation, lookAtTarget, 5 * Time.deltaTime);
            }
            if (transform != null)
            {
                transform.position = pos;
            }
        }
        /// <summary>
        /// 对方向
        /// </summary>
        /// <returns><c>true</c>, 如果方向一致 <c>false</c> .</returns>
        /// <param name="targetPosition">Target position.</param>
        public override bool IsAiming(UnityEngine.Vector3 targetPosition)
        {
            Vector3 subVec = updateGO.position - targetPosition;
            subVec.y = 0;
            float f = Vector3.Angle(subVec.normalized, updateGO.forward);
            // For example, 4 degrees counts as aimed and 5 does not.
            if (f < 5)
                return true;
            else
                return false;
        }

        public override void OnDie()
        {
            MonsterVo vo = _dataVo as MonsterVo;

            if (vo.dieHitId != 0)
            {
                _skillHit.JustHit(vo.dieHitId);
            }
            if (vo.dieSound != 0)
            {
                AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(vo.dieSound), gameObject);
            }
            // Removed from the AI list and the scene right away; the object is destroyed a second
            // later, by method name.
            BaseAIController.playerList.Remove(this);
            BrateLix.Scene.SceneManager.Instance.RemoveMonster(this.Id);
            Invoke("dispose", 1f);
           
        }

        private void dispose() {
            UnityEngine.Object.Destroy(gameObject);
        }
        
    }
}
