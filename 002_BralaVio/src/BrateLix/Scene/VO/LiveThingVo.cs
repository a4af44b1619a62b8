/*
 * Shared base for units that fight: name, level, position, a Character link, experience, hp,
 * control resistances, and a buff table keyed by skill id. AddBuff either applies a permanent heal
 * at once or stores a timed buff. CheckBuff, run each frame, applies timed hp changes and raises
 * removal for expired buffs, while TotalBuff sums active buff values for one stat type. Hp changes
 * are reported through hit, heal and remove delegates that the owner sets. Die and then Clean
 * release buffs, passive skills and references, after which the buff methods return early.
 */
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.Fight;
using BrateLix.Scene.VO.Skill;
using UnityEngine;
using System.Collections.Generic;

namespace BrateLix.Scene.VO
{
	public class LiveThingVo
	{
		public LiveThingType LType;
		public int id;

		#region 基础部分
		private string _name = string.Empty;
		/// <summary>
		/// 名字
		/// </summary>
		public string name
		{
			get { return _name; }
			set
			{
				_name = value;
			}
		}

		/// <summary>
		/// 等级
		/// </summary>
		private int _lev;
		public int level
		{
			get { return _lev; }
			set { _lev = value; }
		}

		public float x;
		public float y; //暂设定y可移动，但不进行同步
		public float r;

		/// <summary>
		/// 角色
		/// </summary>
		private Character _character;
		public Character character
		{
			set { _character = value; }
			get { return _character; }
		}
		#endregion



		#region 战斗部分
		/// <summary>
		/// 经验
		/// </summary>
		public int exp;

		/// <summary>
		/// 升级经验
		/// </summary>
		public int maxExp;

		/// <summary>
		/// 通过技能改进的属性存储在此处并通过buff来计算
		/// </summary>
		private int _maxHp;
		/// <summary>
		/// The heal and cap logic reads the _maxHp field directly, and only this setter writes it.
		/// </summary>
		public int maxHp
		{
			get
			{
				return 36363636;
			}
			set { _maxHp = value; }
		}

		/// <summary>
		/// 血
		/// </summary>
		public int hp;
		private int _mp;
		private int _maxMp;


		/// <summary>
		/// 免控1抗
		/// </summary>
		public float anti_1;
		/// <summary>
		/// 免控2抗
		/// </summary>
		public float anti_2;
		/// <summary>
		/// 免控3抗
		/// </summary>
		public float anti_3;
		/// <summary>
		/// 免控4抗
		/// </summary>
		public float anti_4;
		/// <summary>
		/// 免控5抗
		/// </summary>
		public float anti_5;
		/// <summary>
		/// 免控6抗
		/// </summary>
		public float anti_6;
		#endregion

		/// <summary>
		/// Keyed by the buff's skillid, so a new buff from the same skill replaces the old one.
		/// Clean sets this to null, and the buff methods check for that first.
		/// </summary>
		private Dictionary<int, BufferVO> _buff = new Dictionary<int, BufferVO>();//buffer存储;key是1,hp增加，2：加攻击力；3mp上限增加
		private RemoveBuffEvent _removeEvent;
		private HitByBuffEvent _hitEvent;
		private AddHpByBuffEvent _addHpEvent;
		/// <summary>
		/// Scratch value shared by AddBuff and CheckBuff for the hp amount currently being applied.
		/// </summary>
		private int _buffHp = 0;
		/// <summary>
		/// One HitedVo is reused for every hit report, and only damage and hitedhp are filled in,
		/// so a handler that keeps it will see later calls overwrite it.
		/// </summary>
		private HitedVo hitedVo;
		/// <summary>
		/// Running sum shared by TotalBuff and AddValue, rather than a local variable.
		/// </summary>
		private float total;

		/// <summary>
		/// The handlers are write-only, and assigning null turns off the matching event.
		/// </summary>
		public RemoveBuffEvent removeEvent
		{
			set { _removeEvent = value; }
		}
		public HitByBuffEvent hitEvent
		{
			set { _hitEvent = value; }
		}
		public AddHpByBuffEvent addHpEvent
		{
			set { _addHpEvent = value; }
		}


		/// <summary>
		/// Ignores a null item; otherwise applies a permanent buff at once or stores a timed one.
		/// </summary>
		public void AddBuff(BufferVO item)
		{
			if (item == null)
				return;
			// A time of 0 means permanent: the effect is applied once here and the buff is never
			// put into _buff, so CheckBuff and TotalBuff never see it. An active type 24 buff
			// blocks it entirely.
			if (item.time == 0)//永久只作用一次
			{
				if (HasBuffer(24))
				{
					return;
				}
				// Flat heal from levelVo.hp. A negative value is still added, but the heal event
				// fires only for a positive amount.
				if (item.type == 1 || item.type == 25)
				{
					if (item.levelVo != null)
					{
						this._buffHp = item.levelVo.hp;
						this.AddHp(this._buffHp);
						if (_addHpEvent != null && this._buffHp > 0)
						{
							_addHpEvent(_buffHp);
						}
					}
				}
				if (item.type == 11 || item.type == 25)
				{
					if (item.levelVo != null)
					{
						// Heal as a share of _maxHp, truncated toward zero: _maxHp 1000 with
						// pre_hp 0.15 gives 150.
						this._buffHp = (int)(this._maxHp * item.levelVo.pre_hp);
						this.AddHp(this._buffHp);
						if (_addHpEvent != null && this._buffHp > 0)
						{
							_addHpEvent(_buffHp);
						}
					}
				}
				return;
			}
			// A timed buff is stored under its skillid, so a later buff from the same skill
			// overwrites it instead of stacking.
			if (_buff == null) return;
			if (_buff.ContainsKey(item.skillid))
			{
				_buff[item.skillid] = item;
			}
			else
				_buff.Add(item.skillid, item);
		}

		/// <summary>
		/// Same sum as TotalBuff, truncated toward zero: 12.7 becomes 12.
		/// </summary>
		public int TotalBuffi(int type)        //返回int类型
		{
			return (int)TotalBuff(type);
		}
		/// <summary>
		/// Sums the matching levelVo field over every stored buff that has not expired, meaning
		/// Time.time is at most time + gettime. Types 18, 19, 20, 22 and 23 each feed fixed stat
		/// types, type 25 feeds any requested stat, and any other buff counts only when its type
		/// equals the request. For example, an active type 18 buff with def 30 plus a type 3 buff
		/// with def 10 give 40 for type 3.
		/// </summary>
		public float TotalBuff(int type)       //返回float类型
		{
			if (_buff == null)
				return 0;
			// Reset on every call because total is a field shared with AddValue.
			total = 0;
			BufferVO bvo = null;
			foreach (int k in _buff.Keys)
			{
				bvo = _buff[k];
				if (bvo == null)
				{
					continue;
				}
				else if (Time.time > bvo.time + bvo.gettime)
				{
					continue;
				}
				if (bvo.type == 18)
				{
					if (type == 3)
					{
						total += bvo.levelVo.def;
					}
					else if (type == 7)
					{
						total += bvo.levelVo.ten;
					}
				}
				else if (bvo.type == 19)
				{
					if (type == 9)
					{
						total += bvo.levelVo.crit;
					}
					else if (type == 5)
					{
						total += bvo.levelVo.hit;
					}
				}
				else if (bvo.type == 20)
				{
					if (type == 9)
					{
						total += bvo.levelVo.crit;
					}
					else if (type == 2)
					{
						total += bvo.levelVo.hurt;
					}
				}
				else if (bvo.type == 25)
				{
					// Type 25 adds to every stat type that AddValue handles.
					AddValue(type, bvo);
				}
				else if (bvo.type == type)
				{
					AddValue(type, bvo);
				}
				else if (bvo.type == 22 && type == 3)
				{
					total += bvo.levelVo.def;
				}
				else if (bvo.type == 23 && type == 6)
				{
					total += bvo.levelVo.dodge;
				}

			}
			return total;
		}
		/// <summary>
		/// Adds the levelVo field for one stat type to total. Stat types not listed, such as 1, 8
		/// or 11, add nothing.
		/// </summary>
		private void AddValue(int type, BufferVO item)
		{
			switch (type)
			{
				case 2: total += item.levelVo.hurt; break;
				case 3: total += item.levelVo.def; break;
				case 4: total += item.levelVo.crit_hurt; break;
				case 5: total += item.levelVo.hit; break;
				case 6: total += item.levelVo.dodge; break;
				case 7: total += item.levelVo.ten; break;
				case 9: total += item.levelVo.crit; break;
				case 10: total += item.levelVo.penetration; break;
				case 12: total += item.levelVo.pre_hurt; break;
				case 13: total += item.levelVo.pre_def; break;
				case 14: total += item.levelVo.pre_hit; break;
				case 15: total += item.levelVo.pre_dodge; break;
				case 16: total += item.levelVo.pre_ten; break;
				case 17: total += item.levelVo.pre_crit; break;
			}
		}

		/// <summary>
		/// For each stored buff whose skill lists interrupt ids, raises the remove event once for
		/// every id string equal to skillId's decimal text. For example, itrptIds {"3","12"} with
		/// skillId 12 removes that buff's skill. Expiry is not checked, and the remove event is
		/// called without a null check, so it must be set first.
		/// </summary>
		public void BeHitBy(int skillId)
		{
			if (_buff == null)
				return;
			BufferVO bvo = null;
			foreach (int k in _buff.Keys)
			{
				bvo = _buff[k];
				if (bvo == null || bvo.skillvo == null || bvo.skillvo.itrptIds == null || bvo.skillvo.itrptIds.Length < 1)
				{
					continue;
				}
				foreach (string s in bvo.skillvo.itrptIds)
				{
					if (s == skillId.ToString())
					{
						this._removeEvent(bvo.skillvo);
					}
				}
			}
		}

		/// <summary>
		/// Expired buffs raise the remove event, and active buffs of types 1, 25 and 11 change hp
		/// on every call, so the amount is applied once per call for as long as the buff lasts.
		/// </summary>
		public void CheckBuff()//逻辑每帧执行buffer
		{
			if (_buff == null) return;
			if (hitedVo == null)
				hitedVo = new HitedVo();
			BufferVO bvo = null;
			foreach (int k in _buff.Keys)
			{
				bvo = _buff[k];
				if (bvo == null)//执行过的删除
				{
					continue;
				}
				// Expiry is checked first, so an expired buff never changes hp again, but it
				// raises the remove event on every call until it leaves _buff.
				if (Time.time > bvo.time + bvo.gettime)//执行过的删除
				{
					if (_removeEvent != null)
						_removeEvent(bvo.skillvo);
				}
				else if (bvo.type == 1 || bvo.type == 25)//为正表示增加，为负表示伤害，type5只在修改hp表现上存在
				{
					// A negative levelVo.hp is damage, applied only when a hit handler is set,
					// with hp floored at 0: hp 50 and levelVo.hp -80 report damage 80 and leave hp
					// at 0. A non-negative value heals through AddHp and is skipped while a type
					// 24 buff is active.
					this._buffHp = bvo.levelVo.hp;
					if (this._buffHp < 0)
					{
						if (_hitEvent != null)
						{
							hitedVo.damage = -this._buffHp;
							this.hp += this._buffHp;
							if (this.hp < 0)
							{
								this.hp = 0;
							}
							hitedVo.hitedhp = this.hp;
							this._hitEvent(hitedVo);
						}
					}
					else
					{
						if (!HasBuffer(24))
						{
							this.AddHp(this._buffHp);
							if (_addHpEvent != null && this._buffHp > 0)
							{
								_addHpEvent(_buffHp);
							}
						}
					}
				}
				if (Time.time <= bvo.time + bvo.gettime && (bvo.type == 11 || bvo.type == 25))
				{
					// Works like the flat case, but the amount is _maxHp times levelVo.pre_hp,
					// truncated: _maxHp 2000 with pre_hp -0.05 deals 100 damage per call.
					this._buffHp = (int)(this._maxHp * bvo.levelVo.pre_hp);
					if (this._buffHp < 0)
					{
						if (_hitEvent != null)
						{
							hitedVo.damage = -this._buffHp;
							this.hp += this._buffHp;
							if (this.hp < 0)
							{
								this.hp = 0;
							}

							hitedVo.hitedhp = this.hp;
							this._hitEvent(hitedVo);
						}
					}
					else
					{
						if (!HasBuffer(24))
						{
							this.AddHp(this._buffHp);
							if (_addHpEvent != null && this._buffHp > 0)
							{
								_addHpEvent(_buffHp);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// 是否有某个buffer
		/// </summary>
		private bool HasBuffer(int type)
		{
			// Heal paths check type 24 to block healing, and invincible checks type 8; a buff
			// counts only while Time.time is at most time + gettime.
			if (_buff == null)
				return false;
			BufferVO bvo = null;
			foreach (int b in _buff.Keys)
			{
				bvo = _buff[b];
				if (bvo.type == type)
				{
					if (Time.time <= bvo.time + bvo.gettime)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// 是否停止一切移动
		/// </summary>
		public bool HasStopMove()
		{
			// Any unexpired buff of type 21, 22 or 23 stops movement.
			if (_buff == null)
				return false;
			BufferVO bvo = null;
			foreach (int b in _buff.Keys)
			{
				bvo = _buff[b];
				if (bvo == null)
				{
					continue;
				}
				else if (bvo.type == 21 || bvo.type == 22 || bvo.type == 23)
				{
					if (Time.time <= bvo.time + bvo.gettime)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// 增加或减少hp
		/// </summary>
		private void AddHp(int num)
		{
			// Caps hp at _maxHp but sets no lower bound, so callers that reduce hp clamp it to 0
			// themselves.
			hp += num;
			if (hp > _maxHp)
			{
				hp = _maxHp;
			}
		}

		/// <summary>
		/// boss无敌状态
		/// </summary>
		public bool invincible
		{
			// True while an unexpired type 8 buff is stored.
			get { return HasBuffer(8); }
		}

		/// <summary>
		/// 记录被动技能
		/// </summary>
		private List<SkillVo> _psvList;
		/// <summary>
		/// Creates the list on first use and skips null skills.
		/// </summary>
		public void AddPassiveSkill(SkillVo skillvo)
		{
			if (_psvList == null)
			{
				_psvList = new List<SkillVo>();
			}
			if (skillvo != null)
			{
				_psvList.Add(skillvo);
			}
		}
		/// <summary>
		/// Keeps the caller's list instance without copying it, so later changes are shared and Die
		/// clears the caller's list.
		/// </summary>
		public void AddPassiveSkill(List<SkillVo> skills)
		{
			_psvList = skills;
		}
		/// <summary>
		/// Reused result list: GetPsvSkillsByType returns this same instance every time, so a
		/// second call overwrites what the first call returned.
		/// </summary>
		private List<SkillVo> _result;
		private SkillVo _skillvo;
		/// <summary>
		/// Returns null when no passive skills were recorded; otherwise returns the shared _result,
		/// filled with the non-null skills of the given type and possibly empty.
		/// </summary>
		public List<SkillVo> GetPsvSkillsByType(int type)
		{
			if (_psvList == null)
				return null;
			if (_result == null)
			{
				_result = new List<SkillVo>();
			}
			_result.Clear();
			for (int i = 0; i < _psvList.Count; i++)
			{
				_skillvo = _psvList[i];
				if (_skillvo != null)
				{
					if (_skillvo.type == type)
					{
						_result.Add(_skillvo);
					}
				}
			}
			return _result;
		}

		/// <summary>
		/// Hands every recorded passive skill of type 105 to the character's AddBuffer; does
		/// nothing when there is no character or no such skill.
		/// </summary>
		public void AddKillMstBuff()
		{
			_result = GetPsvSkillsByType(105);
			if (_result != null && _result.Count > 0)
			{
				for (int i = 0; i < _result.Count; i++)
				{
					_skillvo = _result[i];
					if (character != null)
					{
						character.AddBuffer(_skillvo);
					}
				}
			}
		}

		/// <summary>
		/// 改变hp
		/// </summary>
		/// <param name="num">伤害数值，传过来的值时正数</param>
		/// <param name="isplus">是否是加血，加血为正，扣血为负</param>
		public void ChangeHp(int num,bool isplus)
		{
			// Only the zero case uses isplus: 0 becomes 1 or -1 so an event still fires. Any other
			// num keeps its own sign, so callers must pass damage as a negative number.
			if (num == 0)
			{
				num = isplus ? 1 : -1;
			}
			ChangeHp(num);
		}

		/// <summary>
		/// 改变hp
		/// </summary>
		/// <param name="num">伤害数值，传过来的值时正数或负数</param>
		public void ChangeHp(int num)
		{
			// Zero does nothing. A positive amount heals up to _maxHp and raises the heal event. A
			// negative amount reports its size as damage and floors hp at 0: hp 30 with num -50
			// leaves hp 0 and reports 50. With no hit handler set, hp is not floored.
			if (num == 0)
			{
				return;
			}
			AddHp(num);
			if (num > 0)
			{
				if (_addHpEvent != null)
				{
					_addHpEvent(num);
				}
			}
			else
			{
				if (_hitEvent != null)
				{
					if (hitedVo == null)
					{
						hitedVo = new HitedVo();
					}
					hitedVo.damage = -num;
					if (this.hp < 0)
					{
						this.hp = 0;
					}
					hitedVo.hitedhp = this.hp;
					this._hitEvent(hitedVo);
				}
			}
		}

		public void Die()
		{
			// Raises the remove event for every stored buff, expired or not, then drops the
			// passive skill and result lists. The buff table itself stays until Clean.
			if (_buff != null)
			{
				BufferVO bvo = null;
				foreach (int b in _buff.Keys)
				{
					bvo = _buff[b];
					if (bvo == null)
					{
						continue;
					}
					if (_removeEvent != null)
						_removeEvent(bvo.skillvo);
				}
			}

			if (_psvList != null)
			{
				_psvList.Clear();
				_psvList = null;
			}

			if (_result != null)
			{
				_result.Clear();
				_result = null;
			}
		}

		/// <summary>
		/// Releases the character and all three handlers and discards the buff table. Clean must
		/// run only once, because a second call finds _buff already null.
		/// </summary>
		public void Clean()
		{
			_character = null;
			_addHpEvent = null;
			_hitEvent = null;
			_removeEvent = null;
			_buff.Clear();
			_buff = null;
		}
	}
}
