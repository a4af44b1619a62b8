/*
 * Skill player component on a character: BaseAct plays acts (attacks, shots, reloads) and BaseHit
 * plays hit reactions step by step. This base keeps the running skill, the step counters and the
 * play/stop/lock flags, reaches the owner's fire point, gun and enemy layer, and writes animator
 * parameters from the act tables' string values.
 */
using System;
using UnityEngine;
using BralaVio.FightCorpse.Scene.Effect;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.VO.Skill;

namespace BrateLix.Scene.Skill
{
    public class BaseSkill : MonoBehaviour
    {
        public Animator animator;
        public DelegateEvent unLockEvent;
        public bool playing;
        public int SkillID;

        protected Character character;
        protected SkillVo _skillVO;
        protected GameObject _effObj;
        protected BasicEffect _effect;
        protected bool _islock;
        protected bool _isstop;
        protected int start;
        protected int end;
        protected int step;
        private bool _moving;

        public BaseSkill() { }

        public void Awake()
        {
            character = GetComponent<Character>();
            animator = GetComponent<Animator>();
        }

        /// <summary>True while the act holds the lock it took at its start.</summary>
        public bool islock { get { return _islock; } }

        /// <summary>The running skill may be broken off by a hit.</summary>
        public bool interrupt { get { return _skillVO != null && _skillVO.interrupt != 0; } }

        public virtual bool IsInSkill { get { return SkillID != 0; } }

        protected Transform fireTrans { get { return character.fireTrans; } }
        protected Transform gunTrans { get { return character.gunTrans; } }
        protected Transform gun { get { return character.gunTrans; } }
        protected string ownerTag { get { return gameObject.tag; } }
        protected string enmenyTag { get { return character.EnmenyTag; } }
        protected LayerMask layerMask { get { return character.EnmenyLayer; } }
        /// <summary>Map blocks that stop dashes and flying effects.</summary>
        protected LayerMask layerMap { get { return 1 << LayerMask.NameToLayer(Layers.MAP_BLOCK); } }

        /// <summary>The goods entry of the owner's gun body; weapon shots take their range from it.</summary>
        protected GoodsBasic goodBasic
        {
            get
            {
                PlayerBaseVo vo = character.DataVo as PlayerBaseVo;
                return vo == null ? null : GoodsListManage.Instance.getBasicGood(vo.gunBodyId);
            }
        }

        public virtual void UseSkill(SkillVo skillVO)
        {
            _skillVO = skillVO;
            SkillID = skillVO == null ? 0 : skillVO.skill_id;
        }

        public void UseSkill(int skillId)
        {
            UseSkill(SkillManager.Instance.GetSkillVOByTypeId(skillId));
        }

        /// <summary>Plays the weapon's shot skill from the given gun hole and muzzle positions.</summary>
        public virtual void UseAction(int skillid, Vector3 weaponPos, Vector3 firePos)
        {
            UseSkill(SkillManager.Instance.GetSkillVOByTypeId(skillid));
        }

        /// <summary>A shot fired on the move locks the attack inputs only, so the legs keep going.</summary>
        public void UseAction(int skillid, Vector3 weaponPos, Vector3 firePos, bool moving)
        {
            _moving = moving;
            UseAction(skillid, weaponPos, firePos);
            _moving = false;
        }

        /// <summary>Prepares an act that is no skill (reload, raising the gun).</summary>
        public virtual void ChangeClip(int actId)
        {
            _skillVO = null;
            _isstop = false;
        }

        public virtual void JustAct(int actid) { }

        public virtual void JustHit(int hitid) { }

        public virtual void Passive(SkillVo skillVO) { }

        /// <summary>A hit reaction gives way only to the skills its own skill lists as interrupting.</summary>
        public bool Interrupt(int skillId)
        {
            if (_skillVO == null)
                return true;
            string[] ids = _skillVO.itrptIds;
            return ids != null && Array.IndexOf(ids, skillId.ToString()) >= 0;
        }

        /// <summary>Stops playing; a stopped run releases the owner's locks through unLockEvent.</summary>
        public virtual void Stop()
        {
            bool wasPlaying = playing;
            _isstop = true;
            playing = false;
            if (wasPlaying && unLockEvent != null)
                unLockEvent();
        }

        public virtual void OnDie()
        {
            Stop();
        }

        protected virtual void LockCharacter()
        {
            _islock = true;
            if (character == null)
                return;
            if (_moving)
            {
                character.LockPlayerInput(InputType.ATTACK_ALL);
                return;
            }
            character.LockPlayerInput(InputType.ALL);
            character.LockMove(true);
        }

        /// <summary>Writes an animator parameter: "3" as integer, "0.5" as float, "true" as bool.</summary>
        protected void SetAnimator(string key, string value)
        {
            if (animator == null || animator.runtimeAnimatorController == null || string.IsNullOrEmpty(key))
                return;
            int i;
            float f;
            bool b;
            if (int.TryParse(value, out i))
                animator.SetInteger(key, i);
            else if (float.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f))
                animator.SetFloat(key, f);
            else if (bool.TryParse(value, out b))
                animator.SetBool(key, b);
        }

        /// <summary>Puts a flying item at the fire point, in world space, facing where the owner faces.</summary>
        protected void TargetPos(Transform trans, Vector3 pos)
        {
            trans.parent = null;
            trans.position = pos;
            trans.rotation = transform.rotation;
        }

        /// <summary>The living character that owns a collider's object, or null.</summary>
        protected Character GetTargetCharacter(GameObject go)
        {
            CharacterTran ct = go.GetComponent<CharacterTran>();
            if (ct == null || ct.character == null || ct.character.IsDeath)
                return null;
            return ct.character;
        }
    }
}
