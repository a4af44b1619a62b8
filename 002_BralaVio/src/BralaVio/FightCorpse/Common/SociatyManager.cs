/*
 * Holds guild data for the client. InitData loads the guild tree and the guild table from protobuf
 * files. It then builds a blank own-guild object plus generated test lists of contributors and
 * members. The getters hand out the stored objects themselves, so callers share them and can
 * change them. All of them are null until InitData has run. The public exp, job and contribution
 * fields start at fixed values, and the shown methods never change them.
 */
using System.Collections.Generic;
using BralaVio.FightCorpse.VO.Sociaty;
using BrateLix.LocalData;
using System.IO;
using ProtoBuf;
using BrateLix.Net;
using BralaVio.FightCorpse.Utils;
using BrateLix.Net.Command;

namespace BralaVio.FightCorpse.Common
{
    /// <summary>
    /// 仙盟管理类
    /// </summary>
    public class SociatyManager
    {
        private List<SociatySuperviseVO> _sociatyList;
        private SociatyTremVO _tremVO;
        private SociatyVO _mySociaty;
        private List<DedicateVO> _dedicateLst;
        private List<MemberVO> _memberList;
        private List<MemberVO> _nMemberList;

        /// <summary>
        /// instance 单例
        /// </summary>
        private static readonly SociatyManager _instance = new SociatyManager();

        /// <summary>
        /// 获取放回仙盟管理类
        /// </summary>
        public static SociatyManager Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// 盟会经验
        /// </summary>
        public int socaiatyExp = 40;

        /// <summary>
        /// 职能
        /// </summary>
        public int myJob = 3;
        /// <summary>
        /// 贡献度
        /// </summary>
        public int myDedicate = 999;

        /// <summary>
        /// 初始化数据
        /// </summary>
        public void InitData()
        {
            using (Stream fileTxt = LocalDataManager.Instance.LoadProtoBufFile("SociatyTrem.txt"))
            {
                _tremVO = Serializer.Deserialize<SociatyTremVO>(fileTxt);
                fileTxt.Close(); fileTxt.Dispose();
            }
            using (Stream fileTxt = LocalDataManager.Instance.LoadProtoBufFile("Sociaty.txt"))
            {
                _sociatyList = Serializer.Deserialize<List<SociatySuperviseVO>>(fileTxt);
                fileTxt.Close(); fileTxt.Dispose();
            }
            _mySociaty = new SociatyVO();


            // Fills 50 contribution rows named test0 to test49, each with count i * 10000, so
            // test3 holds 30000.
            _dedicateLst = new List<DedicateVO>();
            DedicateVO vo = null;
            for (int i = 0; i < 50; i++)
            {
                vo = new DedicateVO();
                vo.name = "test" + i;
                vo.count = i * 10000;
                _dedicateLst.Add(vo);
            }

            _memberList = new List<MemberVO>();
            MemberVO mvo = null;

            // Creates ten members, player0 to player9, all with job 1, sit 2 and time 10, level i
            // * 10 and state i % 2, so even ids get state 0 and odd ids get state 1.
            for (int i = 0; i < 10; i++)
            {
                mvo = new MemberVO();
                mvo.job = 1;
                mvo.id = i;
                mvo.level = i * 10;
                mvo.name = "player" + i;
                mvo.sit = 2;
                mvo.state = i % 2;
                mvo.time = 10;
                _memberList.Add(mvo);
            }

            // Both member getters return this one list object, so a change made through
            // GetNMemberList also shows in GetMemberList.
            _nMemberList = _memberList;
        }

        /// <summary>
        /// Runs a linear search of the guild table by id and returns the first match or null. It
        /// throws NullReferenceException if InitData has not yet loaded the table.
        /// </summary>
        public SociatySuperviseVO GetSuperviseVO(int id) {

            foreach (SociatySuperviseVO vo in _sociatyList)
            {
                if (vo.id==id)
                {
                    return vo;
                }
            }
            return null;
        }

        /// <summary>
        /// 取得仙盟列表
        /// </summary>
        /// <returns></returns>
        public List<SociatySuperviseVO> GetSociatyList()
        {
            return _sociatyList;
        }
        /// <summary>
        /// 获取仙盟信息
        /// </summary>
        /// <returns></returns>
        public SociatyVO GetSociatyVO()
        {
            return _mySociaty;
        }

        /// <summary>
        /// 贡献度
        /// </summary>
        /// <returns></returns>
        public List<DedicateVO> GetDedicateList()
        {
            return _dedicateLst;
        }
        /// <summary>
        /// 成员列表
        /// </summary>
        /// <returns></returns>
        public List<MemberVO> GetMemberList()
        {
            return _memberList;
        }
        /// <summary>
        /// 成员申请
        /// </summary>
        /// <returns></returns>
        public List<MemberVO> GetNMemberList()
        {
            return _nMemberList;
        }

        /// <summary>
        /// 仙盟树
        /// </summary>
        public SociatyTremVO TremVO
        {
            get { return _tremVO; }
        }
        /// <summary>
        /// 技能等级
        /// </summary>
        /// <returns></returns>
        public int GetSkillLevel()
        {
            // Always returns 0, whatever the guild state.
            return 0;
        }
    }
}
