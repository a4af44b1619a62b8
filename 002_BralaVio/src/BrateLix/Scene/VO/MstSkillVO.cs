/*
 * Monster skill entry holding a skill id and level; MonsterVo keeps these in skillDic for
 * getlevel.
 */
using ProtoBuf;

namespace BrateLix.Scene.VO
{
	public class MstSkillVO
	{
		public int id;
		public int level;
	}
}
