/*
 * Holds the skill config loaded from skill.txt and the player's own skill rows, and works out
 * which owned skills are equipped. InitData must run first: UpdateSkill and the getters look up
 * SkillDic, and UpdateSkill drops rows whose skill_id is not in it. Each player skill is a clone
 * of its config entry with the row's id, level and status written over it, so the config entries
 * are not changed. GetEquipSkill rebuilds the active and passive id lists from status, and
 * bdSkills calls it before reading them.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using BrateLix.LocalData;
using BrateLix.Scene.VO.Skill;

namespace BrateLix.Scene.Skill
{
    public class SkillManager
    {
        public static readonly SkillManager Instance = new SkillManager();

        //skill.txt, key = skill_id
        public Dictionary<int, SkillVo> SkillDic = new Dictionary<int, SkillVo>();

        //the player's skills, key = skill row id (goods skillId)
        private Dictionary<int, SkillVo> _playerSkillDic = new Dictionary<int, SkillVo>();

        //row ids of the skills on equipped goods: active (acttype 1) and passive
        public List<int> skillIds = new List<int>();
        public List<int> bdSkillIds = new List<int>();

        public void InitData()
        {
            using (Stream input = LocalDataManager.Instance.LoadProtoBufFile("skill.txt"))
            {
                // Replaces the whole dictionary with the deserialized one; player skills are
                // untouched, since they were stored as clones.
                SkillDic = Serializer.Deserialize<Dictionary<int, SkillVo>>(input);
                input.Close();
            }
        }

        // a copy of the config skill, so the caller keeps its own level
        public SkillVo GetSkillVOByTypeId(int skill_id)
        {
            if (SkillDic.ContainsKey(skill_id)) return SkillDic[skill_id].Clone();
            return null;
        }

        public SkillVo GetPlayerSkillById(int id)
        {
            if (_playerSkillDic.ContainsKey(id)) return _playerSkillDic[id];
            return null;
        }

        public LevelVo GetLevelVo(SkillVo skill, int level)
        {
            return GetLevelVo(skill.skill_id, level);
        }

        public LevelVo GetLevelVo(int skill_id, int level)
        {
            // An unknown skill_id gives null before getLevelVo is reached. The SkillVo overload
            // reads only skill_id, so a player's clone works as well.
            if (!SkillDic.ContainsKey(skill_id)) return null;
            return SkillDic[skill_id].getLevelVo(level);
        }

        // the player's skill rows of a reply (id, skill_id, level, status)
        public void UpdateSkill(List<SkillVo> list)
        {
            // Rows are keyed by row id, and a row overwrites any earlier entry with the same id.
            // Rows are never removed, so a skill missing from a later reply stays in
            // _playerSkillDic.
            foreach (SkillVo data in list)
            {
                SkillVo vo = GetSkillVOByTypeId(data.skill_id);
                if (vo == null) continue;
                vo.id = data.id;
                vo.level = data.level;
                vo.status = data.status;
                _playerSkillDic[vo.id] = vo;
            }
        }

        public void GetEquipSkill()
        {
            // Both lists are cleared first, so each call reflects _playerSkillDic as it is now
            // rather than adding to the last result.
            skillIds.Clear();
            bdSkillIds.Clear();
            foreach (SkillVo vo in _playerSkillDic.Values)
            {
                // Only status 1 counts as equipped. acttype 1 goes to skillIds; every other
                // acttype, 0 included, goes to bdSkillIds.
                if (vo.status != 1) continue;
                if (vo.acttype == 1) skillIds.Add(vo.id);
                else bdSkillIds.Add(vo.id);
            }
        }

        public List<SkillVo> bdSkills()
        {
            // bdSkillIds is refreshed first, so every id looked up comes from _playerSkillDic and
            // the indexer finds it. The returned list holds the stored objects themselves.
            GetEquipSkill();
            List<SkillVo> list = new List<SkillVo>();
            foreach (int id in bdSkillIds)
            {
                list.Add(_playerSkillDic[id]);
            }
            return list;
        }
    }
}
