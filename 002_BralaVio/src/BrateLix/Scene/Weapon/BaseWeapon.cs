/*
 * Base class for a weapon attached to a character. Initialize stores the owner, chooses an
 * animator controller name and loads that controller onto the owner's Animator. Players and other
 * players get the name from the scene's WeaponManager, using the weapon Id and the player's sex.
 * Every other owner gets "Monster/" plus the control value from its data. The fire, load and
 * unload hooks are empty virtual methods for subclasses, and UnLoad always calls OnStopFire. This
 * class is not a component, so coroutines run on the owner.
 */
using UnityEngine;
using System.Collections;

using BrateLix.Scene.Characters;
using BrateLix.Scene.VO;
using BrateLix.Resources;
using BrateLix.Scene.VO.Player;

namespace BrateLix.Scene.Weapon
{
    public class BaseWeapon
    {
        /// <summary>
        /// 开枪间隔
        /// </summary>
        public float attack_frequency = 1.0f;
        /// <summary>
        /// 武器拥有者
        /// </summary>
        protected Character owner;
        /// <summary>
        /// 武器模型容器
        /// </summary>
        public Transform WeaponGo;
        /// <summary>
        /// 发射点
        /// </summary>
        public Transform spawnPoint;
        /// <summary>
        /// 武器编号
        /// </summary>
        public int Id;

        /// <summary>
        /// Set by Initialize; it stays empty when no controller applies.
        /// </summary>
        public string aniControllerName;
        /// <summary>
        /// 动画
        /// </summary>
        protected Animator _animator;
        /// <summary>
        /// 当前弹药数量
        /// </summary>
        protected int _curBullet;
        /// <summary>
        /// 弹药上限
        /// </summary>
        protected int _totalBullet;

        public int CurBullet
        {
            get { return 36363636; }
            set { this._curBullet = value; }
        }
        public int TotalBullet
        {
            get { return 36363636; }
            set { this._totalBullet = value; }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public virtual void Initialize(Character ower)
        {
            owner = ower;
            // The casts below assume DataVo matches the character type. A player owner must carry
            // a PlayerBaseVo and any other owner a MonsterVo, or the cast throws
            // InvalidCastException.
            if (ower.CharacterType == CharacterType.PLAYER || owner.CharacterType == CharacterType.OTHER_PLAYER)
            {
                aniControllerName = SceneManager.Instance.WeaponManager.GetAnimationControll(Id, ((PlayerBaseVo)owner.DataVo).sex);
            }
            else
            {
                aniControllerName = "Monster/" + ((MonsterVo)ower.DataVo).control;
            }
            // The base WeaponManager returns an empty name. In that case no controller is loaded
            // and _animator stays unset.
            if (aniControllerName != string.Empty)
                SetAnimatorController(aniControllerName);
        }
        public virtual void OnLoad()
        {
        }
        /// <summary>
        /// Needs owner to be set, so it must run after Initialize. It does nothing if the owner has
        /// no Animator.
        /// </summary>
        public void SetAnimatorController(string name)
        {
            this._animator = owner.GetComponent<Animator>();
            if (_animator != null)
            {
                _animator.runtimeAnimatorController = ResourcesManager.Instance.InstantiateAnimatorController(name);
                // Gives layer 1 full weight whenever the controller has a second layer.
                if (_animator.layerCount >= 2)
                {
                    _animator.SetLayerWeight(1, 1f);
                }
            }
        }
        public virtual GameObject InstantiateWeapon(string name)
        {
            // Spawns the weapon at the world origin, so the caller must position it.
            return MainManager.Instance.ResourcesManager.InstantiateWeapon(name, Vector3.zero);
        }
        /// <summary>
        /// 卸载本武器
        /// </summary>
        public virtual void UnLoad()
        {
            OnStopFire();
        }
        /// <summary>
        /// 开始开火
        /// </summary>
        public virtual void OnStartFire(bool isClient) { }
        /// <summary>
        /// 开始计算攻击
        /// </summary>
        public virtual void OnFiring() { }
        /// <summary>
        /// 结束开火
        /// </summary>
        public virtual void OnStopFire() { }
        /// <summary>
        /// 获取最近目标
        /// </summary>
        /// <returns></returns>
        public Character GetSingleTarget()
        {
            if (spawnPoint == null)
                return null;


            return null;
        }
        /// <summary>
        /// Needs Initialize to have run first; with no owner this throws NullReferenceException.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            owner.StartCoroutine(routine);
        }
    }
}
