/*
 * Holds one equipment or item instance that protobuf-net can serialize and that the UI reads for
 * display. initProperties copies stats from a GoodsInfo record, either passed in or looked up by
 * id. For type 1 items it also resolves attachment ids from the instance's parts string, using the
 * template's initParts as a fallback. It then fills up to four hole slots and counts the empty
 * holes that star and level have unlocked. The basic property fetches the GoodsBasic template by
 * basicId on first use and overwrites model, texture, type, subtype and icon from it.
 * GetPropertyString and getProperyString both write into one shared StringBuilder, so each call
 * discards what the previous call built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Resources;
using UnityEngine;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.Skill;

namespace BralaVio.FightCorpse.VO.Equip
{
    /// <summary>
    /// Only fields tagged ProtoMember (tags 1–5 and 7–10) go through protobuf serialization; stats,
    /// attachments, holes and skills are rebuilt by initProperties.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class EquipVO
    {
        [ProtoBuf.ProtoMember(1)]
        public int id;
        /// <summary>
        /// Key into the GoodsListManage template table that the basic getter uses; initProperties
        /// replaces it with the record's goods_id.
        /// </summary>
        [ProtoBuf.ProtoMember(2)]
        public int basicId = 10000;
        [ProtoBuf.ProtoMember(3)]
        public string name = string.Empty;
        [ProtoBuf.ProtoMember(4)]
        public string icon = "10001";
        [ProtoBuf.ProtoMember(5)]
        public int type = 4;
        /// <summary>
        /// Not tagged for serialization, so it reads -1 until the basic getter or initProperties
        /// assigns it.
        /// </summary>
        public int subtype = -1;
        /// <summary>
        /// Comma-separated list in which entry 0 serves sex 1 and entry 1 serves other values; see
        /// getModelId.
        /// </summary>
        [ProtoBuf.ProtoMember(7)]
        public string modelId = string.Empty;
        [ProtoBuf.ProtoMember(8)]
        public string texture = string.Empty;
        [ProtoBuf.ProtoMember(9)]
        public int sex;//1男，2女
        [ProtoBuf.ProtoMember(10)]
        public int hairId;

        #region 装备实体属

        /// <summary>
        /// Only the value 1 shows as equipped in stateStr.
        /// </summary>
        public int state;
        public int level;
        public int exp;
        public int quality;
        public int attack;
        public int hit;
        public int weapon_speed;
        public int att_distan;
        public int baseClip;
        public int bullet_num;
        public int def;
        public int hp;
        public int mp;
        public int dodge;
        public int ten;
        public int speed;
        public int crit;
        public int crit_hurt;
        public int exp_per;
        public int euip_drop;
        public int glod_get;
        public int penetration;
        public int ant_penetration;
        public int motility;
        public int skill_cd;
        public int CostGoodsNum;
        public int skill_effect_anti;
        public int skill_effct_delay;
        public int skill_tigger;
        public int reload_speed;

        /// <summary>
        /// randPro keeps the raw "key|value,key|value" string from GoodsInfo, and formatRandPro
        /// holds the same data as display lines produced by GetPropertyString.
        /// </summary>
        public string randPro = string.Empty;
        public string formatRandPro = string.Empty;

        public int maxHole;

        public int stren;

        public int polishNum;
        public int maxQuality;
        public int tjbq_anti;
        public int wxcfq_anti;
        public int sdq_anti;
        public int jjbq_anti;
        public int cfq_anti;
        public int qjq_anti;
        /// <summary>
        /// initProperties sets this to at least 1. It forms the "goodsId_star" key for the star
        /// table and, together with type, the polish-star key.
        /// </summary>
        public int star;
        public bool  isUpStar;

        /// <summary>
        /// initProperties floors this at 1, the same way as star.
        /// </summary>
        public int stren_level;
        public int stren_num;

        public int tired;
        public int energy;
        /// <summary>
        /// Holds display text built by GetPropertyString, not the raw key|value string.
        /// </summary>
        public string polishPro;
        public string newPolishPro;

        /// <summary>
        /// Counts hole slots that are empty but already unlocked; only type 1 items compute it.
        /// </summary>
        public int hole_num;

        #endregion

        #region 武器附件

        /// <summary>
        /// Each field holds the basic-goods id of the attached part for slot subtype 0–6, and 0
        /// means no part in that slot.
        /// </summary>
        public int buttstockId;
        public int gunBodyId;
        public int finderAdapterId;
        public int cartridgeId;
        public int otherId;
        public int mufflerId;
        public int guardTimberId;
        public int saggingId;

        #endregion

        public int location;
        public int num;

        //基本信息
        public bool isBasicInfo;

        /// <summary>
        /// Cached template, which loadBasic clears to force a fresh lookup.
        /// </summary>
        private GoodsBasic _basic;
        private GoodsInfo _goodsInfo;

        /// <summary>
        /// Split caches of modelId and texture. The basic getter fills them, or getModelId and
        /// getTexture fill them on first use; once filled they are reused until the basic getter
        /// rebuilds them.
        /// </summary>
        private string[] modelIds;
        private string[] textures;

        /// <summary>
        /// Keeps the last value found, so maxExp returns the earlier result (or 0) when the level
        /// table has no entry for the current level.
        /// </summary>
        private int _maxexp;

        /// <summary>
        /// 图标
        /// </summary>
        /// <returns></returns>
        public Texture goodsIcon()
        {
            // Reads through the basic property, so this call itself can trigger the template
            // lookup.
            return ResourcesManager.Instance.LoadGoodsIcon(this.basic.icon);
        }

        public GoodsBasic basic
        {
            get
            {
                // The lookup runs only while _basic is null. A failed lookup leaves it null, so
                // the next access tries again.
                if (_basic == null)
                {
                    _basic = GoodsListManage.Instance.getBasicGood(basicId);
                    if (_basic != null)
                    {
                        // These assignments overwrite whatever initProperties or deserialization
                        // stored, so type, subtype and icon follow the template from here on.
                        this.modelId = _basic.modelId;

                        // Rebuilding the split arrays here keeps getModelId and getTexture in step
                        // with the newly loaded template.
                        modelIds = modelId.Split(',');
                        texture = _basic.texture;
                        textures = texture.Split(',');
                        subtype = _basic.subtype;
                        type = _basic.type;
                        icon = _basic.icon;
                    }
                }
                return _basic;
            }
        }

        /// <summary>
        /// 强制加载一次，否则重复使用会因为识别标识ID一样，加载不了原装备物品
        /// </summary>
        public void loadBasic()
        {
            // Clearing the cache first makes the getter fetch again even when _basic already holds
            // a template for an earlier basicId, as happens after initProperties changes basicId
            // on a reused instance.
            _basic = null;
            _basic = basic;
        }

        /// <summary>
        /// Sex 1 takes entry 0. Any other value takes entry 1, or entry 0 when the list has only
        /// one entry. For example, "m1,m2" gives "m2" for sex 2, while "m1" gives "m1".
        /// </summary>
        public string getModelId(int sex)
        {
            if (modelIds == null)
            {
                // String.Split never returns an empty array, so index 0 always exists; an empty
                // modelId yields a single empty entry.
                modelIds = modelId.Split(',');
            }

            if (sex == 1)
            {
                return modelIds[0];
            }
            else
            {
                if (modelIds.Length < 2)
                {
                    return modelIds[0];
                }

                return modelIds[1];
            }
        }

        /// <summary>
        /// Uses the same selection rule as getModelId, applied to the comma-separated texture list.
        /// </summary>
        public string getTexture(int sex)
        {
            if (textures == null)
            {
                textures = texture.Split(',');
            }

            if (sex == 1)
            {
                return textures[0];
            }
            else
            {
                if (textures.Length < 2)
                {
                    return textures[0];
                }
                return textures[1];
            }
        }


        public int maxExp
        {
            get
            {
                // Looks up the level table again on every read, keyed by the current level.
                WeaponAndExpVO vo = EquipManager.Instance.GetWeaponAndExpVO(level);
                if (vo != null)
                {
                    _maxexp = vo.exp;
                }

                return _maxexp;
            }
        }

        public int skillId
        {
            get;
            set;
        }

        /// <summary>
        /// 装备状态
        /// </summary>
        /// <returns></returns>
        public string stateStr
        {
            get
            {
                return state == 1 ? "装备中" : "未装备";
            }
        }

        public string QualityString
        {
            get { return EquipManager.Instance.GetQualityName(this.quality); }
        }

        public string NameString
        {
            get
            {
                // Reloads the template on every read so the name follows the current basicId. A
                // template must exist for basicId.
                this.loadBasic();
                return _basic.goods_name;
            }
        }

        /// <summary>
        /// 初始化装备属性
        /// </summary>
        public void initProperties()
        {
            // Passing null makes the overload look the record up by the current id.
            initProperties(null);
        }

        /// <summary>
        /// Four hole slots whose index matches the position in the record's holes string; null
        /// means an empty slot. Only the type 1 branch replaces this array.
        /// </summary>
        public GoodsInfo[] holes = new GoodsInfo[4];

        /// <summary>
        /// Holds skills granted by socketed items for type 1 items, or by the item's own skillId
        /// otherwise.
        /// </summary>
        public List<SkillVo> skillList = new List<SkillVo>();

        public void initProperties(GoodsInfo goods)
        {
            // Cleared first so repeated calls don't pile up skills, including when no record is
            // found.
            this.skillList.Clear();
            if (goods == null)
            {
                _goodsInfo = GoodsListManage.Instance.getGoodsInfo(id);
            }
            else
            {
                _goodsInfo = goods;
            }
            // When no record is found, every other field keeps its previous value.
            if (_goodsInfo != null)
            {
                // basicId may change here while _basic stays cached. A reused instance therefore
                // needs loadBasic before basic reflects the new id.
                id = _goodsInfo.id;
                basicId = _goodsInfo.goods_id;
                type = _goodsInfo.type;
                subtype = _goodsInfo.subtype;
                level = _goodsInfo.level;
                hp = _goodsInfo.hp;
                def = _goodsInfo.def;
                hit = _goodsInfo.hit;
                dodge = _goodsInfo.dodge;
                crit = _goodsInfo.crit;
                ten = _goodsInfo.ten;
                speed = _goodsInfo.speed;
                attack = _goodsInfo.attack;
                weapon_speed = _goodsInfo.weapon_speed;
                att_distan = _goodsInfo.att_distan;
                penetration = _goodsInfo.penetration;
                ant_penetration = _goodsInfo.ant_penetration;
                bullet_num = _goodsInfo.bullet_num;
                reload_speed = _goodsInfo.reload_speed;

                crit_hurt = _goodsInfo.crit_hurt;
                exp_per = _goodsInfo.exp_get;
                euip_drop = _goodsInfo.euip_drop;
                glod_get = _goodsInfo.glod_get;
                skill_cd = _goodsInfo.skill_cd;
                skill_effct_delay = _goodsInfo.skill_effct_delay;
                skill_tigger = _goodsInfo.skill_tigger;

                skill_effect_anti = _goodsInfo.skill_effect_anti;
                tjbq_anti = _goodsInfo.tjbq_anti;
                wxcfq_anti = _goodsInfo.wxcfq_anti;
                sdq_anti = _goodsInfo.sdq_anti;
                jjbq_anti = _goodsInfo.jjbq_anti;
                cfq_anti = _goodsInfo.cfq_anti;
                qjq_anti = _goodsInfo.qjq_anti;
                // A stored 0 or negative value becomes 1, so star 0 gives 1 and star 3 stays 3.
                // Only an isUpStar value of 1 maps to true.
                star = _goodsInfo.star <= 0 ? 1 : _goodsInfo.star;
                isUpStar = _goodsInfo.isUpStar == 1 ? true : false;

                quality = _goodsInfo.quality;
                stren_level = _goodsInfo.stren_level <= 0 ? 1 : _goodsInfo.stren_level;
                stren_num = _goodsInfo.stren_num;
                polishNum = _goodsInfo.polish_num;
                location = _goodsInfo.location;
                motility = _goodsInfo.motility;
                exp = _goodsInfo.exp;

                tired = _goodsInfo.tired;
                energy = _goodsInfo.energy;
                num = _goodsInfo.num;
                skillId = _goodsInfo.skillId;


                // Only type 1 items get attachment slots, holes and hole_num. Other items only
                // pick up the skill from their own skillId.
                if (_goodsInfo.type == 1)
                {
                    gunBodyId = _goodsInfo.goods_id;

                    // Every slot is reset before parsing so parts from an earlier call don't
                    // linger.
                    buttstockId = 0;
                    finderAdapterId = 0;
                    saggingId = 0;
                    cartridgeId = 0;
                    mufflerId = 0;
                    guardTimberId = 0;
                    otherId = 0;
                    // parts is a '|'-separated list of basic-goods ids, and empty entries are
                    // skipped. Each id lands in the slot chosen by its template's subtype, with a
                    // later id of the same subtype replacing an earlier one. Ids with no template
                    // or a subtype outside 0–6 are ignored, and int.Parse throws on a non-numeric
                    // entry.
                    string[] strs = _goodsInfo.parts.Split('|');

                    foreach (string s in strs)
                    {
                        if (s != string.Empty)
                        {
                            int i = int.Parse(s);
                            GoodsBasic g = GoodsListManage.Instance.getBasicGood(i);
                            if (g != null)
                            {
                                switch (g.subtype)
                                {
                                    case 0:
                                        buttstockId = i;
                                        break;
                                    case 1:
                                        finderAdapterId = i;
                                        break;
                                    case 2://弹夹
                                        saggingId = i;
                                        break;
                                    case 3:
                                        cartridgeId = i;
                                        break;
                                    case 4:
                                        mufflerId = i;
                                        break;
                                    case 5:
                                        guardTimberId = i;
                                        break;
                                    case 6:
                                        otherId = i;
                                        break;
                                }

                            }
                        }
                    }

                    // The template's default parts fill only slots that are still 0, so installed
                    // parts take precedence. For example, parts "501" (subtype 0) with initParts
                    // "500,600" (subtypes 0 and 1) gives buttstockId 501 and finderAdapterId 600.
                    // "0" entries are skipped.
                    strs = basic.initParts.Split(',');
                    foreach (string s in strs)
                    {
                        if (s != string.Empty && int.Parse(s) != 0)
                        {
                            int i = int.Parse(s);
                            GoodsBasic g = GoodsListManage.Instance.getBasicGood(i);
                            if (g != null)
                            {
                                switch (g.subtype)
                                {
                                    case 0:
                                        if (buttstockId == 0)
                                        {
                                            buttstockId = i;
                                        }
                                        break;
                                    case 1:
                                        if (finderAdapterId == 0)
                                        {
                                            finderAdapterId = i;
                                        }
                                        break;
                                    case 2://弹夹
                                        if (saggingId == 0)
                                        {
                                            saggingId = i;
                                        }
                                        break;
                                    case 3:
                                        if (cartridgeId == 0)
                                        {
                                            cartridgeId = i;
                                        }
                                        break;
                                    case 4:
                                        if (mufflerId == 0)
                                        {
                                            mufflerId = i;
                                        }

                                        break;
                                    case 5:
                                        if (guardTimberId == 0)
                                        {
                                            guardTimberId = i;
                                        }

                                        break;
                                    case 6:
                                        if (otherId == 0)
                                        {
                                            otherId = i;
                                        }
                                        break;
                                }

                            }
                        }
                    }

                    // holes lists GoodsInfo ids by slot, and only the first four entries are read.
                    // Empty or "0" entries still advance index, which leaves that slot null.
                    string[] Holes = _goodsInfo.holes.Split('|');
                    int index = 0;
                    // A fresh array on each call drops sockets left from a previous item.
                    holes = new GoodsInfo[4];
                    SkillVo holeSkill = null;
                    foreach (string s in Holes)
                    {
                        if (index > 3)
                        {
                            break;
                        }

                        if (s != string.Empty)
                        {
                            int i = int.Parse(s);
                            if (i != 0)
                            {
                                GoodsInfo g = GoodsListManage.Instance.getGoodsInfo(i);
                                if (g != null)
                                {
                                    holes[index] = g;

                                    // Every socketed record whose skillId resolves to a player
                                    // skill adds that skill to skillList.
                                    holeSkill = SkillManager.Instance.GetPlayerSkillById(g.skillId);

                                    if (holeSkill != null)
                                    {
                                        this.skillList.Add(holeSkill);
                                    }
                                }
                            }
                        }
                        index++;
                    }

                    hole_num = 0;
                    // The star row keyed "goodsId_star" says how many holes this star level opens.
                    // For example, with hole 2, level 30 and unlock levels 10 and 20 for holes 1
                    // and 2, slots 0 and 1 qualify; if slot 0 is filled, hole_num ends at 1.
                    EquiStarVO starVo = EquipManager.Instance.GetEquiStarVO(basic.goods_id + "_" + star);
                    for (int j = 0; j < 4; j++)
                    {
                        EquipHoleVO vo = EquipManager.Instance.GetEquipHoleVO(j + 1);
                        // A slot counts only if it is empty, lies within the star's hole count and
                        // is unlocked by level. starVo and every hole row must exist.
                        if (holes[j] == null && starVo.hole > j && level >= vo.level)
                        {
                            hole_num++;
                        }
                    }
                }
                else
                {
                    // Non-type-1 items take the skill from their own skillId instead of from
                    // holes.
                    SkillVo holeSkill = null;

                    holeSkill = SkillManager.Instance.GetPlayerSkillById(_goodsInfo.skillId);

                    if (holeSkill != null)
                    {
                        this.skillList.Add(holeSkill);
                    }
                }

                // Each GetPropertyString result is taken with ToString before the next call clears
                // the shared builder, so the three formatted strings stay independent.
                polishPro = GetPropertyString(_goodsInfo.polishPro);
                newPolishPro = GetPropertyString(_goodsInfo.newPolishPro);
                randPro = _goodsInfo.randPro;
                formatRandPro = GetPropertyString(_goodsInfo.randPro);
            }
        }

        /// <summary>
        /// Turns "key|value,key|value" into one "name : +value" line per entry. It uses the
        /// property table's CNName for known keys, formatting as a percent when valueType is not 0,
        /// and the raw key otherwise. Entries without '|' are skipped, and values of 0 or less
        /// print nothing. For example, "hp|50,crit|3" gives two lines.
        /// </summary>
        private string GetPropertyString(string proStr)
        {
            // Clearing the shared builder here discards any text an earlier call left in it.
            builder.Remove(0, builder.Length);

            if (proStr != string.Empty)
            {
                string[] strs = proStr.Split(',');
                foreach (string s in strs)
                {
                    string[] temp = s.Split('|');
                    if(temp.Length > 1)
                    {
                        EquipPropertyVo e = GoodsListManage.Instance.getEquipProperty(temp[0]);
                        if (e != null)
                        {
                            if (e.valueType == 0)
                            {
                                appendPolishPro(e.CNName, int.Parse(temp[1]));
                            }
                            else
                            {
                                appendPolishPro(e.CNName, int.Parse(temp[1]), true);
                            }
                        }
                        else
                        {
                            appendPolishPro(temp[0], int.Parse(temp[1]));
                        }
                    }

                   
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Builds the stat text. With isBasicInfo false it lists the instance's actual stats
        /// followed by its random and polish properties. With isBasicInfo true it shows template
        /// base–max ranges scaled by polish-star multipliers. Both modes end with summed hole stats
        /// for weapons that have at least one socketed item.
        /// </summary>
        public string getProperyString()
        {
            if (!isBasicInfo)
            {

                builder.Remove(0, builder.Length);

                builder.AppendLine(LanguageManager.Instance.GetValueByKey("BASIC_PROPERTY"));
                append(LanguageManager.Instance.GetValueByKey("LABEL22"), this.hp);
                append(LanguageManager.Instance.GetValueByKey("LABEL21"), this.attack);
                append(LanguageManager.Instance.GetValueByKey("LABEL23"), this.def);
                append(LanguageManager.Instance.GetValueByKey("LABEL24"), this.hit);
                append(LanguageManager.Instance.GetValueByKey("LABEL25"), this.dodge);
                append(LanguageManager.Instance.GetValueByKey("LABEL26"), this.crit);
                append(LanguageManager.Instance.GetValueByKey("LABEL27"), this.ten);
                append(LanguageManager.Instance.GetValueByKey("SHE_CHENG"), this.att_distan);

                // Weapon speed is written outside append so it can carry the unit suffix; like
                // append, it is skipped at 0 or less.
                if (this.weapon_speed > 0)
                {
                    builder.Append(LanguageManager.Instance.GetValueByKey("SHE_SHU"));
                    builder.Append(" : ");
                    string str = EquipUtils.MakeEquipPropertyValue(this.weapon_speed, false);
                    builder.Append(str);
                    builder.Append(LanguageManager.Instance.GetValueByKey("SHE_SHU_DANWEI") + "\n");
                }

                // The true flag has EquipUtils format the value as a percent, and append leaves
                // out any line whose value is 0 or less.
                append(LanguageManager.Instance.GetValueByKey("LABEL28"), this.penetration, true);
                append(LanguageManager.Instance.GetValueByKey("LABEL29"), this.ant_penetration, true);
                append(LanguageManager.Instance.GetValueByKey("LABEL30"), this.bullet_num);

                append(LanguageManager.Instance.GetValueByKey("LABEL32"), this.crit_hurt,true);
                append(LanguageManager.Instance.GetValueByKey("LABEL33"), this.exp_per,true);
                append(LanguageManager.Instance.GetValueByKey("LABEL34"), this.euip_drop,true);
                append(LanguageManager.Instance.GetValueByKey("LABEL35"), this.glod_get,true);
                append(LanguageManager.Instance.GetValueByKey("LABEL36"), this.skill_cd, true);
                append(LanguageManager.Instance.GetValueByKey("LABEL37"), this.skill_effct_delay, true);
                append(LanguageManager.Instance.GetValueByKey("LABEL38"), this.skill_tigger, true);

                append(LanguageManager.Instance.GetValueByKey("LABEL39"), this.skill_effect_anti, true);
                append(LanguageManager.Instance.GetValueByKey("LABEL40"), this.tjbq_anti, true);
                append(LanguageManager.Instance.GetValueByKey("LABEL41"), this.wxcfq_anti, true);
                append(LanguageManager.Instance.GetValueByKey("LABEL42"), this.sdq_anti, true);
                append(LanguageManager.Instance.GetValueByKey("LABEL43"), this.jjbq_anti, true);
                append(LanguageManager.Instance.GetValueByKey("LABEL44"), this.cfq_anti, true);
                append(LanguageManager.Instance.GetValueByKey("LABEL45"), this.qjq_anti, true);

                append(LanguageManager.Instance.GetValueByKey("LABLE_40"),this.energy);

                if (this.formatRandPro != string.Empty)
                {
                    builder.AppendLine(LanguageManager.Instance.GetValueByKey("ADDITION_PROPERTY"));
                    builder.Append(formatRandPro);
                }

                if (this.polishPro != string.Empty)
                {
                    builder.AppendLine(LanguageManager.Instance.GetValueByKey("POLISH_PROPERTY"));
                    builder.Append(polishPro);
                }

                // These locals shadow the hit, crit and penetration fields and sum the stats of
                // every socketed item.
                int hit = 0;
                int crit = 0;
                int penetration = 0;
                int attak = 0;
                int clip = 0;
                int crithurt = 0;

                for (int i = 0; i < this.holes.Length; i++)
                {
                    if (holes[i] != null)
                    {
                        hit += holes[i].hit;
                        crit += holes[i].crit;
                        penetration += holes[i].penetration;
                        attak += holes[i].attack;
                        clip += holes[i].bullet_num;
                        crithurt += holes[i].crit_hurt;
                    }
                }

                // The loop writes the parts block once at the first non-null slot and then breaks,
                // so a weapon with no socketed items shows no parts header.
                if (isWeapon())
                {
                    foreach (GoodsInfo g in holes)
                    {
                        if (g != null)
                        {
                            builder.AppendLine(LanguageManager.Instance.GetValueByKey("PARTS_PROPERTY"));
                            append(LanguageManager.Instance.GetValueByKey("LABEL21"), attak);
                            append(LanguageManager.Instance.GetValueByKey("LABEL24"), hit);
                            append(LanguageManager.Instance.GetValueByKey("LABEL26"), crit);
                            append(LanguageManager.Instance.GetValueByKey("LABEL30"), clip);
                            append(LanguageManager.Instance.GetValueByKey("LABEL28"), penetration, true);
                            append(LanguageManager.Instance.GetValueByKey("LABEL32"), crithurt, true);
                            break;
                        }
                    }
                }
            }
            else
            {
                builder.Remove(0, builder.Length);

                builder.AppendLine(LanguageManager.Instance.GetValueByKey("BASIC_PROPERTY"));

                // Each multiplier stays 1 unless the "type_star" polish-star row's property string
                // contains the stat name. Contains is a substring test, so "crit_hurt" also
                // matches "crit".
                float p1 = 1;
                float p2 = 1;
                float p3 = 1;
                float p4 = 1;
                float p5 = 1;
                float p6 = 1;
                float p7 = 1;

                EquipPolishStarVO polishStarVO = EquipManager.Instance.GetEquipPolishStar(basic.type + "_" + star);

                if(polishStarVO != null)
                {
                    if(polishStarVO.property.Contains("hp"))
                    {
                        p1 = polishStarVO.provalue;
                    }

                    if(polishStarVO.property.Contains("attack"))
                    {
                        p2 = polishStarVO.provalue;
                    }

                    if (polishStarVO.property.Contains("def"))
                    {
                        p3 = polishStarVO.provalue;
                    }

                    if (polishStarVO.property.Contains("hit"))
                    {
                        p4 = polishStarVO.provalue;
                    }

                    if (polishStarVO.property.Contains("dodge"))
                    {
                        p5 = polishStarVO.provalue;
                    }

                    if (polishStarVO.property.Contains("crit"))
                    {
                        p6 = polishStarVO.provalue;
                    }

                    if (polishStarVO.property.Contains("ten"))
                    {
                        p7 = polishStarVO.provalue;
                    }

                }

                // appendBasic floors both ends, so with a 1.5 multiplier a base of 7 shows as 10
                // (from 10.5). The line is omitted when the floored minimum is 0 or less.
                appendBasic(LanguageManager.Instance.GetValueByKey("LABEL22"), basic.baseHP * p1, basic.maxHp * p1);
                appendBasic(LanguageManager.Instance.GetValueByKey("LABEL21"), basic.baseAttack * p2, basic.maxAttack * p2);
                appendBasic(LanguageManager.Instance.GetValueByKey("LABEL23"), basic.baseDef * p3,basic.maxDef * p3);
                appendBasic(LanguageManager.Instance.GetValueByKey("LABEL24"), basic.baseDex * p4, basic.maxHit * p4);
                appendBasic(LanguageManager.Instance.GetValueByKey("LABEL25"), basic.baseDodge * p5, basic.maxDodge * p5);
                appendBasic(LanguageManager.Instance.GetValueByKey("LABEL26"), basic.crit * p6, basic.maxCrit * p6);
                appendBasic(LanguageManager.Instance.GetValueByKey("LABEL27"), basic.baseTenacity * p7, basic.maxTen * p7);
                append(LanguageManager.Instance.GetValueByKey("SHE_CHENG"), this.att_distan);

                if (this.weapon_speed > 0)
                {
                    builder.Append(LanguageManager.Instance.GetValueByKey("SHE_SHU"));
                    builder.Append(" : ");
                    string str = EquipUtils.MakeEquipPropertyValue(this.weapon_speed, false);
                    builder.Append(str);
                    builder.Append(LanguageManager.Instance.GetValueByKey("SHE_SHU_DANWEI") + "\n");
                }

                append(LanguageManager.Instance.GetValueByKey("LABEL28"), this.penetration, true);
                append(LanguageManager.Instance.GetValueByKey("LABEL29"), this.ant_penetration, true);
                append(LanguageManager.Instance.GetValueByKey("LABEL30"), this.bullet_num);

                append(LanguageManager.Instance.GetValueByKey("LABEL32"), this.crit_hurt,true);
                append(LanguageManager.Instance.GetValueByKey("LABEL33"), this.exp_per,true);
                append(LanguageManager.Instance.GetValueByKey("LABEL34"), this.euip_drop,true);
                append(LanguageManager.Instance.GetValueByKey("LABEL35"), this.glod_get,true);
                append(LanguageManager.Instance.GetValueByKey("LABEL36"), this.skill_cd, true);
                append(LanguageManager.Instance.GetValueByKey("LABEL37"), this.skill_effct_delay, true);
                append(LanguageManager.Instance.GetValueByKey("LABEL38"), this.skill_tigger, true);

                append(LanguageManager.Instance.GetValueByKey("LABEL39"), this.skill_effect_anti, true);
                append(LanguageManager.Instance.GetValueByKey("LABEL40"), this.tjbq_anti, true);
                append(LanguageManager.Instance.GetValueByKey("LABEL41"), this.wxcfq_anti, true);
                append(LanguageManager.Instance.GetValueByKey("LABEL42"), this.sdq_anti, true);
                append(LanguageManager.Instance.GetValueByKey("LABEL43"), this.jjbq_anti, true);
                append(LanguageManager.Instance.GetValueByKey("LABEL44"), this.cfq_anti, true);
                append(LanguageManager.Instance.GetValueByKey("LABEL45"), this.qjq_anti, true);

                append(LanguageManager.Instance.GetValueByKey("LABLE_40"),this.energy);

                // In template mode polishPro appears under the additional-property heading, and
                // formatRandPro is not shown.
                if (this.polishPro != string.Empty)
                {
                    builder.AppendLine(LanguageManager.Instance.GetValueByKey("ADDITION_PROPERTY"));
                    builder.Append(polishPro);
                }

                int hit = 0;
                int crit = 0;
                int penetration = 0;
                int attak = 0;
                int clip = 0;
                int crithurt = 0;


                // Same hole summation as the instance branch, so both modes show identical parts
                // totals.
                for (int i = 0; i < this.holes.Length; i++)
                {
                    if (holes[i] != null)
                    {
                        hit += holes[i].hit;
                        crit += holes[i].crit;
                        penetration += holes[i].penetration;
                        attak += holes[i].attack;
                        clip += holes[i].bullet_num;
                        crithurt += holes[i].crit_hurt;
                    }
                }

                if (isWeapon())
                {
                    foreach (GoodsInfo g in holes)
                    {
                        if (g != null)
                        {
                            builder.AppendLine(LanguageManager.Instance.GetValueByKey("PARTS_PROPERTY"));
                            append(LanguageManager.Instance.GetValueByKey("LABEL21"), attak);
                            append(LanguageManager.Instance.GetValueByKey("LABEL24"), hit);
                            append(LanguageManager.Instance.GetValueByKey("LABEL26"), crit);
                            append(LanguageManager.Instance.GetValueByKey("LABEL30"), clip);
                            append(LanguageManager.Instance.GetValueByKey("LABEL28"), penetration, true);
                            append(LanguageManager.Instance.GetValueByKey("LABEL32"), crithurt, true);
                            break;
                        }
                    }
                }
            }

            return builder.ToString();
        }

        private void append(string name, int num)
        {
            append(name, num, false, string.Empty);
        }

        private void append(string name, int num, bool isPercent)
        {
            append(name, num, isPercent, string.Empty);
        }

        private void appendPolishPro(string name, int num)
        {
            appendPolishPro(name, num, false);
        }



        private void appendPolishPro(string name, int num, bool isPercent)
        {
            append(name, num, isPercent, "+");
        }

        /// <summary>
        /// Writes "name : &lt;sign&gt;&lt;value&gt;" and a newline only when num &gt; 0. singal is
        /// "+" for polish and random properties and empty for base stats.
        /// </summary>
        private void append(string name, int num, bool isPercent, string singal)
        {
            if (num > 0)
            {
                builder.Append(name);
                builder.Append(" : " + singal);
                string str = EquipUtils.MakeEquipPropertyValue(num, isPercent);
                builder.Append(str);
                builder.Append("\n");
            }
        }

        /// <summary>
        /// Flooring the scaled floats is what turns the multiplier-adjusted template values into
        /// whole numbers.
        /// </summary>
        private void appendBasic(string name, float min, float max)
        {
            appendBasic(name, Mathf.FloorToInt(min), Mathf.FloorToInt(max), false, string.Empty);
        }

        private void append(string name, int min, int max, bool isPercent)
        {
            appendBasic(name, min, max, isPercent, string.Empty);
        }

        /// <summary>
        /// Only min decides whether the line appears; a positive max with a min of 0 still prints
        /// nothing.
        /// </summary>
        private void appendBasic(string name, int min, int max, bool isPercent, string singal)
        {
            if (min > 0)
            {
                builder.Append(name);
                builder.Append(" : " + singal);
                string str = EquipUtils.MakeEquipBasicPropertyValue(min, max, isPercent);
                builder.Append(str);
                builder.Append("\n");
            }
        }

        /// <summary>
        /// One builder per instance, shared by every formatting method, each of which clears it at
        /// the start.
        /// </summary>
        private StringBuilder builder = new StringBuilder();

        /// <summary>
        /// Maps a stat key to its field. Unknown keys return 0, the same as a stat whose value is
        /// 0.
        /// </summary>
        public int GetPropertyValue(string name)
        {
            int num = 0;
            switch (name)
            {
                case "hp":
                    num = this.hp;
                    break;
                case "def":
                    num = this.def;
                    break;
                case "hit":
                    num = this.hit;
                    break;
                case "dodge":
                    num = this.dodge;
                    break;
                case "mp":
                    num = this.mp;
                    break;
                case "crit":
                    num = this.crit;
                    break;
                case "ten":
                    num = this.ten;
                    break;
                case "crit_hurt":
                    num = this.crit_hurt;
                    break;
                case "attack":
                    num = this.attack;
                    break;
                case "penetration":
                    num = this.penetration;
                    break;
                case "bullet_num":
                    num = this.bullet_num;
                    break;
                case "weapon_speed":
                    num = this.weapon_speed;
                    break;
            }
            return num;
        }

        /// <summary>
        /// 判断是否为武器或者装备
        /// </summary>
        /// <returns></returns>
        public bool isEquip()
        {
            // Covers weapon, defensive equipment, part, ring, wing and corner types; fashion and
            // material types return false.
            if (type == (int)EquipType.WEAPON
                || type == (int)EquipType.DEF_EQUIP
                || type == (int)EquipType.PART
                || type == (int)EquipType.RING
                || type == (int)EquipType.WING
                || type == (int)EquipType.CORNER)
            {
                return true;
            }

            return false;
        }

        public bool isDefEquip()
        {
            // This is the isEquip set without weapons and parts.
            if (type == (int)EquipType.DEF_EQUIP
                    || type == (int)EquipType.RING
                    || type == (int)EquipType.WING
                    || type == (int)EquipType.CORNER)
            {
                return true;
            }

            return false;
        }

        public bool isWeapon()
        {
            if (type == (int)EquipType.WEAPON)
            {
                return true;
            }

            return false;
        }

        public bool isFasion()
        {
            if (type == (int)EquipType.FASHION)
            {
                return true;
            }

            return false;
        }

        public bool isPart()
        {
            if (type == (int)EquipType.PART)
            {
                return true;
            }

            return false;
        }

        public bool isMaterial()
        {
            // Needs the material type plus one of four subtypes. Medicinal materials are reported
            // by isMedicinal instead.
            if (type == (int)EquipType.MATERIAL)
            {
                if (subtype == (int)MaterialSubType.ROCK
                    || subtype == (int)MaterialSubType.OTHER
                    || subtype == (int)MaterialSubType.SPORT
                    || subtype == (int)MaterialSubType.QUILITYSTONE)
                {
                    return true;
                }
            }

            return false;
        }

        public bool isMedicinal()
        {
            if (type == (int)EquipType.MATERIAL && subtype == (int)MaterialSubType.MEDICINAL)
            {
                return true;
            }

            return false;
        }

        public bool CanStren()
        {
            // This union equals the isEquip set, built from the narrower predicates.
            return isWeapon() || isPart() || isDefEquip();
        }

        public bool CanPolish()
        {
            // Unlike CanStren, this leaves parts out.
            return isWeapon() || isDefEquip();
        }
    }

}
