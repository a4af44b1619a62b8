/*
 * Loads the starting-character table from one protobuf file and splits it into roles, hair styles,
 * faces and colours. Lookups find the base role for a job and sex, or the colours that belong to
 * one hair id. InitData must run before any lookup.
 */
using System.Collections.Generic;
using BralaVio.FightCorpse.VO.Role;
using BrateLix.LocalData;
using ProtoBuf;
using BralaVio.FightCorpse.Global;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.VO.BasicRole;

namespace BralaVio.FightCorpse.Configs
{
    public class RoleBasicConfig
    {
        private List<RoleVO> _roles;
        public List<EquipVO> head;
        public List<EquipVO> face;
        private List<EquipVO> _color;
        private List<EquipVO> _cHairList = new List<EquipVO>();

        /// <summary>
        /// 单例
        /// </summary>
        /// <returns></returns>
        private static readonly RoleBasicConfig _instance = new RoleBasicConfig();
        /// <summary>
        /// 单例
        /// </summary>
        /// <returns></returns>
        public static RoleBasicConfig Instance
        {
            get { return _instance; }
        }


        /// <summary>
        /// 文本请求都初始化完成后调用初始化数据
        /// </summary>
        public void InitData()
        {
            BasicRoleConveretVO vo = null ;
            using (System.IO.Stream fileTxt = LocalDataManager.Instance.LoadProtoBufFile("roleBorn.txt"))
            {
                vo = Serializer.Deserialize<BasicRoleConveretVO>(fileTxt);
                fileTxt.Close();
                fileTxt.Dispose();
            }

            // head and face refer to the same list objects as the loaded VO.
            head = vo.hairs;
            face = vo.faces;
            _color = vo.colors;
            _roles = vo.roles;
        }
        /// <summary>
        /// 获得基础角色
        /// </summary>
        /// <returns></returns>
        public List<RoleVO> GetBasicRoles()
        {
            return _roles;
        }


        public List<EquipVO> color(int hairId)
        {
            // The result list is shared and cleared on each call, so a list returned earlier is
            // emptied and refilled by the next call; callers should copy it to keep it.
            _cHairList.Clear();
            foreach (EquipVO vo in _color)
            {
                if (hairId == vo.hairId)
                {
                    _cHairList.Add(vo);
                }
            }
            return _cHairList;
        }

        /// <summary>
        /// Returns the first role whose job and sex both match, or null when none does.
        /// </summary>
        public RoleVO GetBasicRoleById(int jobid, int sex)
        {
            foreach (RoleVO vo in _roles)
            {
                if (vo.job == jobid && vo.sex == sex)
                {
                    return vo;
                }
            }
            return null;
        }
    }
}
