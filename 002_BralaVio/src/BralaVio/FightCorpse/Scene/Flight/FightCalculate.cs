/*
 * Works out the result of one hit between two combatants and keeps the score for a stage.
 * GetFlightResult picks stat loaders by attacker and target type, which fill two shared
 * FightDataVO buffers. HitDamage then rolls base damage into the static damage field, and passive
 * skills adjust it and may change the attacker's HP. All state is static and reused, so Start must
 * run before any hit and Reset before a stage's timing. The expected stage sequence is KillMonster
 * during the fight, then FightOver, then FinalScore.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BralaVio.FightCorpse.Global;
using BralaVio.FightCorpse.Common;

using BrateLix.Scene.Monster;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.VO.Fight;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.Characters;
namespace BralaVio.FightCorpse.Scene.Flight
{
    public class FightCalculate
    {
        public static bool isPvP = false;                       //是否PK
        public static float startTime;                         //开始计时时间
        public static float endTime;                            //结束计时时间
        public static float killTime;                           // 击杀时间
        public static int maxKill = 0;							// 最大连杀数
        static int countKill = 0;                             // 击杀数
        /// <summary>
        /// Created by the first FightOver call; FinalScore reads it, so FinalScore needs FightOver
        /// to have run first.
        /// </summary>
        static CalculateVO calculate;
        /// <summary>
        /// Attacker and target stat buffers, filled by MonsterFight, PlayerFight or OthPlayerFight
        /// with isAct true or false.
        /// </summary>
        static FightDataVO _actterVo;
        static FightDataVO _hitterVo;
        static System.Random ran;
        /// <summary>
        /// One shared result object that every GetFlightResult call overwrites and returns, so
        /// callers must read it before the next hit.
        /// </summary>
        static HitedVo hitedVo;
        /// <summary>
        /// Coefficients setting the lower and upper bonus from baseAct in the normal-attack damage
        /// roll.
        /// </summary>
        static float fileNum;
        static float fileNum1;
        /// <summary>
        /// Longest gap in seconds between kills that still extends a kill streak.
        /// </summary>
        static float kill4time;
        static float mstCritAct;                                // 怪物暴击伤害固定加成
        static float skillCfct;                                 // 技能产生的系数加成
        static PlayerBaseVo playerBaseVo;
        /// <summary>
        /// Damage for the hit in progress, written by the base roll and then reduced by passive
        /// skills.
        /// </summary>
        static int damage;
        static MonsterVo mstVO;
        static int hitBase = 1;
        /// <summary>
        /// Scratch value holding the hit chance first and the crit chance later in the same roll.
        /// </summary>
        static int hit;
        static int hitTotle;
        /// <summary>
        /// Crit flag of the latest hit; KillMonster returns it.
        /// </summary>
        static bool isBaoji;
        static LevelVo levelVo;
        static List<SkillVo> psvList;
        static SkillVo _skillvo;
        /// <summary>
        /// Runs its setup only once, using ran as the guard; every later call does nothing, so
        /// coefficient changes after the first call are not reloaded.
        /// </summary>
        public static void Start()
        {
            if (ran == null)
            {
                fileNum = Coefficient.Instance.GetCfct("combat");
                fileNum1 = Coefficient.Instance.GetCfct("combat2");
                kill4time = Coefficient.Instance.GetCfct("killTime");
                mstCritAct = Coefficient.Instance.GetCfct("mstbjAct");
                skillCfct = Coefficient.Instance.GetCfct("skillCfct");
                ran = new System.Random();
                hitedVo = new HitedVo();
                _actterVo = new FightDataVO();
                _hitterVo = new FightDataVO();
            }
        }
        /// <summary>
        /// Result is computed without changing hiter.hp; only hitedhp predicts the HP left, while
        /// passive skills may already change the attacker's HP through ChangeHp.
        /// </summary>
        public static HitedVo GetFlightResult(LiveThingVo attacker, LiveThingVo hiter, SkillVo skillvo)
        {
            // Clears the per-hit outputs first so that early returns report zero damage and no
            // crit.
            isBaoji = false;
            damage = 0;
            hitedVo.damage = 0;
            hitedVo.isBaoji = false;
            // On a null combatant hitedhp is not set here and keeps whatever the previous call
            // left in it.
            if (attacker == null || hiter == null)
            {

                return hitedVo;
            }
            hitedVo.hitedhp = hiter.hp;
            // An invincible target gets zero damage and its current HP back, and no passive skill
            // fires.
            if (hiter.invincible)
            {
                return hitedVo;
            }
            // Buffers are cleared so a loader that returns early, for example on an unknown
            // monster, leaves zero stats instead of the previous hit's stats.
            _actterVo.Reset();
            _hitterVo.Reset();
            // Player means the local role, whose stats come from RoleManager; any type other than
            // Player or OtherPlayer is treated as a monster.
            if (attacker.LType == LiveThingType.Player)
            {
                CombatPlayer(attacker, hiter, skillvo);
            }
            else if (attacker.LType == LiveThingType.OtherPlayer)
            {
                CombatOtherPlayer(attacker, hiter, skillvo);
            }
            else
            {
                CombatMonster(attacker, hiter, skillvo);
            }
            hitedVo.isBaoji = isBaoji;
            hitedVo.damage = damage;
            if (hitedVo.damage < 0)
            {
                hitedVo.damage = 0;
            }
            // Example: hp 300 and damage 350 gives -50, clamped to 0.
            hitedVo.hitedhp = hiter.hp - hitedVo.damage;
            if (hitedVo.hitedhp < 0)
            {
                hitedVo.hitedhp = 0;
            }
            return hitedVo;
        }
        /// <summary>
        /// Local player attacking; a target that is not OtherPlayer is loaded as a monster.
        /// </summary>
        static void CombatPlayer(LiveThingVo attacker, LiveThingVo hiter, SkillVo skillvo)
        {
            PlayerFight(true, attacker);
            if (hiter.LType == LiveThingType.OtherPlayer)
            {
                OthPlayerFight(false, hiter);
            }
            else
            {
                MonsterFight(false, hiter);
            }
            HitDamage(attacker, hiter, skillvo);
        }
        /// <summary>
        /// Another player attacking; only a Player target uses role stats, and anything else is
        /// loaded as a monster.
        /// </summary>
        static void CombatOtherPlayer(LiveThingVo attacker, LiveThingVo hiter, SkillVo skillvo)
        {
            OthPlayerFight(true, attacker);
            if (hiter.LType == LiveThingType.Player)
            {
                PlayerFight(false, hiter);
            }
            else
            {
                MonsterFight(false, hiter);
            }
            HitDamage(attacker, hiter, skillvo);
        }
        /// <summary>
        /// Monster attacking; a target that is not Player is loaded as another player, so it must
        /// really be a PlayerBaseVo.
        /// </summary>
        static void CombatMonster(LiveThingVo attacker, LiveThingVo hiter, SkillVo skillvo)
        {
            MonsterFight(true, attacker);
            if (hiter.LType == LiveThingType.Player)
            {
                PlayerFight(false, hiter);
            }
            else
            {
                OthPlayerFight(false, hiter);
            }
            HitDamage(attacker, hiter, skillvo);
        }

        /// <summary>
        /// 攻击计算
        /// </summary>
        /// <param name="attacker">攻击者</param>
        /// <param name="hiter">被攻击者</param>
        static void HitDamage(LiveThingVo attacker, LiveThingVo hiter, SkillVo skillvo)
        {
            // FightDataVO.Reset leaves resistance alone, so it is cleared here before each hit.
            _hitterVo.resistance = 0;
            // Only negative values are raised to 1; zero attack or defence passes through
            // unchanged.
            if (_actterVo.attack < 0)
            {
                _actterVo.attack = 1;
            }
            if (_hitterVo.def < 0)
            {
                _hitterVo.def = 1;
            }

            // A skill's resistance value 1 to 6 chooses the matching anti_ field of the target;
            // any other value leaves resistance at 0. That value is only applied in the
            // normal-attack branch.
            if (skillvo != null && skillvo.resistance != 0)
            {
                switch (skillvo.resistance)
                {
                    case 1:
                        _hitterVo.resistance = hiter.anti_1;
                        break;
                    case 2:
                        _hitterVo.resistance = hiter.anti_2;
                        break;
                    case 3:
                        _hitterVo.resistance = hiter.anti_3;
                        break;
                    case 4:
                        _hitterVo.resistance = hiter.anti_4;
                        break;
                    case 5:
                        _hitterVo.resistance = hiter.anti_5;
                        break;
                    case 6:
                        _hitterVo.resistance = hiter.anti_6;
                        break;
                    default:
                        break;
                }
            }

            // Base damage must be rolled before the passive pass, because the passive conditions
            // and percentages read the damage field.
            HitDamage(skillvo);


            HitDamage(attacker, hiter);
        }

        static void HitDamage(LiveThingVo attacker, LiveThingVo hiter)
        {
            // Each passive whose condition is at most the current damage heals the attacker by
            // result percent of it; example: damage 200, result 10 gives +20 HP. This uses the
            // damage before the target's reductions below.
            psvList = attacker.GetPsvSkillsByType(102);//伤害百分比回血
            if (psvList != null && psvList.Count > 0)
            {
                for (int j = 0; j < psvList.Count; j++)
                {
                    _skillvo = psvList[j];
                    levelVo = _skillvo.levelVo();
                    if (levelVo != null && levelVo.condition <= damage)
                    {
                        attacker.ChangeHp((int)(damage * levelVo.result * 0.01f), true);
                        if (hiter.character != null)
                        {
                            hiter.character.PassiveHit(_skillvo);
                        }
                        if (attacker.character != null)
                        {


                            attacker.character.PassiveAct(_skillvo);
                        }
                    }
                }
            }
            // Reductions stack one after another, each on the already reduced value, and later
            // conditions also see the reduced damage; example: 200 with two 10% entries becomes
            // 180, then 162.
            psvList = hiter.GetPsvSkillsByType(100);//固定减少伤害
            if (psvList != null && psvList.Count > 0)
            {
                for (int j = 0; j < psvList.Count; j++)
                {
                    _skillvo = psvList[j];
                    levelVo = _skillvo.levelVo();
                    if (levelVo != null && levelVo.condition <= damage)
                    {
                        damage -= (int)(damage * levelVo.result * 0.01f);

                        if (hiter.character != null)
                        {
                            hiter.character.PassiveHit(_skillvo);
                        }
                        if (attacker.character != null)
                        {

                            attacker.character.PassiveAct(_skillvo);
                        }
                    }
                }
            }
            // Reflection uses the damage after the reductions above; example: 162 damage at 20%
            // takes 32 HP from the attacker.
            psvList = hiter.GetPsvSkillsByType(101);//反弹伤害
            if (psvList != null && psvList.Count > 0)
            {
                for (int j = 0; j < psvList.Count; j++)
                {
                    _skillvo = psvList[j];
                    levelVo = _skillvo.levelVo();
                    if (levelVo != null && levelVo.condition <= damage)
                    {


                        attacker.ChangeHp(-(int)(damage * levelVo.result * 0.01f), false);
                        if (hiter.character != null)
                        {


                            hiter.character.PassiveHit(_skillvo);
                        }
                        if (attacker.character != null)
                        {

                            attacker.character.PassiveAct(_skillvo);
                        }
                    }
                }
            }

            // The threshold is condition percent of maxHp against HP before this hit; example:
            // maxHp 1000 and condition 30 trigger at hp 300 or less.
            psvList = hiter.GetPsvSkillsByType(104);//hp低于x%获得产生的buff 如果该被动技能存在先触发 再计算伤害的话，那 本次伤害 不应 算在触发条件内。
            if (psvList != null && psvList.Count > 0)
            {
                for (int j = 0; j < psvList.Count; j++)
                {
                    _skillvo = psvList[j];
                    levelVo = _skillvo.levelVo();
                    if (levelVo != null && hiter.hp <= (int)(hiter.maxHp * levelVo.condition * 0.01f))
                    {
                        if (hiter.character != null)
                        {
                            hiter.character.AddBuffer(_skillvo, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Normal attacks roll hit, spread, crit and resistance, while active skills use a fixed
        /// formula with no hit or crit roll. A miss or a missing level leaves damage at 0.
        /// </summary>
        static void HitDamage(SkillVo skillvo)
        {
            // A null skill counts as a normal attack.
            if (skillvo == null || skillvo.skillType == 0)//普通攻击系数
            {
                hit = _actterVo.hit;
                // Hit chance is hit out of hit plus dodge; example: hit 80 and dodge 20 gives 80%.
                // The floor of a fifth of hit, at least 1, keeps the range of Random.Next valid
                // when both are 0, which then always misses.
                hitTotle = hit + _hitterVo.dodge;
                hitBase = (int)(hit * 0.2f);
                if (hitBase < 1)
                {
                    hitBase = 1;
                }

                if (hitTotle < hitBase)
                {
                    hitTotle = hitBase;
                }
                if (ran.Next(0, hitTotle) < hit)
                {
                    // Penetration is a fraction of defence ignored; example: attack 150, def 100
                    // and penetration 0.2 give 70.
                    damage = (int)(_actterVo.attack - _hitterVo.def * (1 - _actterVo.penetration));
                    if (damage < 0)
                    {
                        damage = 0;
                    }
                    // Adds a random bonus from baseAct between the two coefficient shares, with
                    // the upper bound excluded. Example: damage 50, baseAct 100, combat 1 and
                    // combat2 3 give a roll in 100..124. Random.Next throws if the lower bound is
                    // above the upper one, so combat2 must not give a smaller share.
                    damage = ran.Next((int)(damage + _actterVo.baseAct * fileNum / (1 + fileNum)), (int)(damage + _actterVo.baseAct * fileNum1 / (1 + fileNum1)));
                    if (_actterVo.crit + _hitterVo.antiCrit != 0)
                    {
                        // Crit chance in percent, using integer division; example: crit 60 and
                        // antiCrit 20 give 100*40/80 = 50. When antiCrit is at least crit the
                        // chance is zero or negative and no crit can happen.
                        hit = (100 * (_actterVo.crit - _hitterVo.antiCrit)) / (_actterVo.crit + _hitterVo.antiCrit);
                    }
                    else
                    {
                        hit = 0;
                    }
                    if (hit > 0)
                    {
                        // The comparison is inclusive, so a chance of 50 succeeds on 51 of the 100
                        // possible rolls.
                        if (ran.Next(0, 100) <= hit)
                        {
                            //计算暴击

                            damage = (int)(damage * _actterVo.critHurt);
                            isBaoji = true;
                        }
                    }
                    if (_hitterVo.resistance != 0)
                    {
                        // Resistance is a fraction removed; example: 0.25 keeps 75%. When
                        // resistance is set, a resisted hit still deals at least 1.
                        damage = (int)(damage * (1 - _hitterVo.resistance));
                        if (damage < 1)
                        {
                            damage = 1;
                        }
                    }
                }
            }

            else//主动技能 逻辑
            {
                levelVo = skillvo.levelVo();
                if (levelVo != null)
                {
                    // Defence raised to the skillCfct power is treated as a percent reduction;
                    // example: def 100 and coefficient 0.5 give t = 10.
                    double t = Math.Pow(_hitterVo.def, skillCfct);

                    // Example: attack 200 and att 150 with t 10 give 200*1.5*0.9 = 270. A t above
                    // 100 gives negative damage, which GetFlightResult clamps to 0.
                    damage = (int)(_actterVo.attack * levelVo.att * 0.01f * (1 - t * 0.01f));
                }
            }


        }
        static void MonsterFight(bool isAct, LiveThingVo ltVO)
        {
            // Stats come from the monster table by the combatant's mid and lv, and ltVO supplies
            // only the buffs; ltVO must be a MonsterVo or the cast throws.
            mstVO = MonsterManager.Instance.GetMonsterVo(((MonsterVo)ltVO).mid, ((MonsterVo)ltVO).lv);
            if (mstVO == null)
            {
                return;
            }
            if (isAct)
            {
                _actterVo.antiCrit = mstVO.anti_crit;
                // Flat buff (TotalBuffi) plus a ratio buff (TotalBuff) times the table value;
                // example: attack 100, flat 20 and ratio 0.1 give 130.
                _actterVo.attack = (int)(mstVO.attack + ltVO.TotalBuffi(2) + mstVO.attack * ltVO.TotalBuff(12));
                _actterVo.baseAct = mstVO.attack;
                _actterVo.crit = (int)(mstVO.crit + ltVO.TotalBuffi(9) + mstVO.crit * ltVO.TotalBuff(17));
                // Monster crit multiplier is the fixed mstbjAct coefficient plus buff 4.
                _actterVo.critHurt = mstCritAct + ltVO.TotalBuff(4);
                _actterVo.def = mstVO.def;
                _actterVo.dodge = mstVO.dodge;
                _actterVo.hit = (int)(mstVO.hit + ltVO.TotalBuffi(5) + mstVO.hit * ltVO.TotalBuff(14));
                _actterVo.penetration = ltVO.TotalBuff(10);
            }
            else
            {
                // As target only antiCrit, def and dodge take buffs; the other fields are copied
                // from the table for completeness.
                _hitterVo.antiCrit = (int)(mstVO.anti_crit + ltVO.TotalBuffi(7) + mstVO.anti_crit * ltVO.TotalBuff(16));
                _hitterVo.attack = mstVO.attack;
                _hitterVo.baseAct = mstVO.attack;
                _hitterVo.crit = mstVO.crit;
                _hitterVo.critHurt = mstCritAct;
                _hitterVo.def = (int)(mstVO.def + ltVO.TotalBuffi(3) + mstVO.def * ltVO.TotalBuff(13));
                _hitterVo.dodge = (int)(mstVO.dodge + ltVO.TotalBuffi(6) + mstVO.dodge * ltVO.TotalBuff(15));
                _hitterVo.hit = mstVO.hit;
                _hitterVo.penetration = 0;
            }
        }
        /// <summary>
        /// Stats are base role info plus AttributeVo plus DropManager extras, all read from the
        /// local role whatever ltVO is; ltVO supplies only buffs. Ratio buffs scale only the
        /// roleBaseInfo part, except attack, which scales RoleManager.attack.
        /// </summary>
        static void PlayerFight(bool isAct, LiveThingVo ltVO)
        {
            if (isAct)
            {
                _actterVo.antiCrit = RoleManager.Instance.roleBaseInfo.ten + RoleManager.Instance.AttributeVo.ten;
                _actterVo.attack = (int)(RoleManager.Instance.attack + DropManager.Instance.moreAct + ltVO.TotalBuffi(2) + RoleManager.Instance.attack * ltVO.TotalBuff(12));
                _actterVo.baseAct = RoleManager.Instance.roleBaseInfo.attack;
                _actterVo.crit = (int)(RoleManager.Instance.roleBaseInfo.crit + RoleManager.Instance.AttributeVo.crit + ltVO.TotalBuffi(9) + RoleManager.Instance.roleBaseInfo.crit * ltVO.TotalBuff(17));
                _actterVo.critHurt = RoleManager.Instance.roleBaseInfo.crit_hurt + RoleManager.Instance.AttributeVo.crit_hurt + ltVO.TotalBuff(4);
                _actterVo.def = RoleManager.Instance.roleBaseInfo.def + RoleManager.Instance.AttributeVo.def + DropManager.Instance.moreDef;
                _actterVo.dodge = RoleManager.Instance.roleBaseInfo.dodge + RoleManager.Instance.AttributeVo.dodge;
                _actterVo.hit = (int)(RoleManager.Instance.roleBaseInfo.hit + RoleManager.Instance.AttributeVo.hit + ltVO.TotalBuffi(5) + RoleManager.Instance.roleBaseInfo.hit * ltVO.TotalBuff(14));
                _actterVo.penetration = RoleManager.Instance.roleBaseInfo.penetration + RoleManager.Instance.AttributeVo.penetration + ltVO.TotalBuff(10);
            }
            else
            {
                _hitterVo.antiCrit = (int)(RoleManager.Instance.roleBaseInfo.ten + RoleManager.Instance.AttributeVo.ten + ltVO.TotalBuffi(7) + RoleManager.Instance.roleBaseInfo.ten * ltVO.TotalBuff(16));
                _hitterVo.attack = RoleManager.Instance.attack + DropManager.Instance.moreAct;
                _hitterVo.baseAct = RoleManager.Instance.roleBaseInfo.attack;
                _hitterVo.crit = RoleManager.Instance.roleBaseInfo.crit + RoleManager.Instance.AttributeVo.crit;
                _hitterVo.critHurt = RoleManager.Instance.roleBaseInfo.crit_hurt + RoleManager.Instance.AttributeVo.crit_hurt;
                _hitterVo.def = (int)(RoleManager.Instance.roleBaseInfo.def + RoleManager.Instance.AttributeVo.def + DropManager.Instance.moreDef + ltVO.TotalBuffi(3) + RoleManager.Instance.roleBaseInfo.def * ltVO.TotalBuff(13));
                _hitterVo.dodge = (int)(RoleManager.Instance.roleBaseInfo.dodge + RoleManager.Instance.AttributeVo.dodge + ltVO.TotalBuffi(6) + RoleManager.Instance.roleBaseInfo.dodge * ltVO.TotalBuff(15));
                _hitterVo.hit = RoleManager.Instance.roleBaseInfo.hit + RoleManager.Instance.AttributeVo.hit;
                _hitterVo.penetration = RoleManager.Instance.roleBaseInfo.penetration + RoleManager.Instance.AttributeVo.penetration;
            }

        }
        static void OthPlayerFight(bool isAct, LiveThingVo ltVO)
        {
            // The explicit cast throws on a combatant of another type; the null check catches only
            // a null ltVO.
            playerBaseVo = (PlayerBaseVo)ltVO;
            if (playerBaseVo == null)
            {
                return;
            }
            if (isAct)
            {
                _actterVo.antiCrit = playerBaseVo.anti_crit;
                _actterVo.attack = (int)(playerBaseVo.attack + ltVO.TotalBuffi(2) + playerBaseVo.attack * ltVO.TotalBuff(12));
                _actterVo.baseAct = playerBaseVo.attack;
                _actterVo.crit = (int)(playerBaseVo.crit + ltVO.TotalBuffi(9) + playerBaseVo.crit * ltVO.TotalBuff(17));
                _actterVo.critHurt = playerBaseVo.crit_hurt + ltVO.TotalBuff(4);
                _actterVo.def = playerBaseVo.def;
                _actterVo.dodge = playerBaseVo.dodge;
                _actterVo.hit = (int)(playerBaseVo.hit + ltVO.TotalBuffi(5) + playerBaseVo.hit * ltVO.TotalBuff(14));
                _actterVo.penetration = playerBaseVo.penetration + ltVO.TotalBuff(10);
            }
            else
            {
                _hitterVo.antiCrit = (int)(playerBaseVo.anti_crit + ltVO.TotalBuffi(7) + playerBaseVo.anti_crit * ltVO.TotalBuff(16));
                _hitterVo.attack = playerBaseVo.attack;
                // baseAct is read only from the attacker buffer, so zero here has no effect on
                // damage.
                _hitterVo.baseAct = 0;
                _hitterVo.crit = playerBaseVo.crit;
                _hitterVo.critHurt = playerBaseVo.crit_hurt;
                _hitterVo.def = (int)(playerBaseVo.def + ltVO.TotalBuffi(3) + playerBaseVo.def * ltVO.TotalBuff(13));
                _hitterVo.dodge = (int)(playerBaseVo.dodge + ltVO.TotalBuffi(6) + playerBaseVo.dodge * ltVO.TotalBuff(15));
                _hitterVo.hit = playerBaseVo.hit;
                _hitterVo.penetration = playerBaseVo.penetration;
            }

        }
        /// <summary>
        /// 重置
        /// </summary>
        public static void Reset()
        {
            // Starts the stage clock; FightOver measures finishTime from this moment.
            startTime = Time.time;
            endTime = 0;
            killTime = 0;
            maxKill = 0;
            countKill = 0;
        }

        /// <summary>
        /// 战斗结束
        /// </summary>
        /// <param name="hpPre">血量百分比</param>
        /// <param name="star2">二星</param>
        /// <param name="star3">三星</param>
        public static void FightOver(float hpPre, int star2, int star3)
        {
            if (calculate == null)
            {
                calculate = new CalculateVO();
            }
            endTime = Time.time;
            calculate.hpPre = hpPre;
            calculate.star2 = star2;
            calculate.star3 = star3;
            calculate.finishTime = (int)(endTime - startTime);
            // Example: hpPre 80, maxKill 5, finishTime 60 and coefficients 10, 20, 2 give 800 +
            // 100 - 120 = 780. A result of zero or less becomes 1.
            calculate.score = (int)(hpPre * Coefficient.Instance.GetCfct("score1") + maxKill * Coefficient.Instance.GetCfct("score2") - calculate.finishTime * Coefficient.Instance.GetCfct("score3"));
            if (calculate.score <= 0)
            {
                calculate.score = 1;
            }
            // Example: star2 500 and star3 800 make 780 worth 2 stars; the star3 test comes first,
            // so it wins when both thresholds are met.
            calculate.star = 1;
            if (calculate.score >= star3)
            {
                calculate.star = 3;
            }
            else if (calculate.score >= star2)
            {
                calculate.star = 2;
            }
        }

        /// <summary>
        /// 干掉怪物
        /// </summary>
        public static bool KillMonster()
        {
            // A kill within kill4time seconds of the previous one extends the streak, and
            // otherwise the streak restarts at 1. Example with a limit of 3: kills at 10, 12 and
            // 16 give 1, 2, 1, leaving maxKill 2.
            if (Time.time - killTime <= kill4time)
            {
                countKill++;
            }
            else
            {
                countKill = 1;
            }
            if (countKill > maxKill)
            {
                maxKill = countKill;
            }
            killTime = Time.time;
            // Reports whether the most recent GetFlightResult hit was a crit.
            return isBaoji;
        }

        /// <summary>
        /// 最终评分
        /// </summary>
        public static CalculateVO FinalScore()
        {

            // maxKill is copied at this moment, so kills recorded after FightOver still count
            // here.
            calculate.maxKill = maxKill;
            return calculate;

        }
    }

    /// <summary>
    /// Per-hit stat buffer; the crit, crit damage, penetration and resistance fields feed the
    /// damage roll in HitDamage.
    /// </summary>
    public class FightDataVO
    {
        public int hit;
        public int dodge;
        public int attack;                                      //攻击力
        public int baseAct;                                     //基础攻击力
        public int def;                                         //防御
        public float penetration;                                     //破防
        public int crit;                                        //暴击
        public int antiCrit;                                    //防暴
        public float critHurt;                                        //暴击伤害
        public float resistance;                                      //抗性
        public FightDataVO()
        {
        }
        /// <summary>
        /// resistance is not cleared here; HitDamage resets it itself before each hit.
        /// </summary>
        public void Reset()
        {
            hit = 0;
            dodge = 0;
            attack = 0;
            baseAct = 0;
            def = 0;
            penetration = 0;
            crit = 0;
            antiCrit = 0;
            critHurt = 0;
        }
    }
    /// <summary>
    /// Stage result filled by FightOver and completed with maxKill by FinalScore.
    /// </summary>
    public class CalculateVO
    {
        public int maxKill;								//最大连杀数
        public int finishTime;                          //结束时间
        public float hpPre;
        public int score;
        /// <summary>
        /// Falls back to one star; FightOver also sets it to 1 before checking the thresholds.
        /// </summary>
        public int star = 1;
        public int star2;
        public int star3;
    }
}
