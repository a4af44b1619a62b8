/*
 * Loads buff effect records from a local protobuf file, grouped into lists under an effect id. It
 * finds one record by its effect id and its record id. InitData must run first, because the
 * dictionary is null until it does.
 */
using System.Collections.Generic;
using ProtoBuf;
using BrateLix.Scene.VO.Skill;
using BrateLix.LocalData;
namespace BralaVio.FightCorpse.Common
{
	public class BuffEffectManager
	{
		
		private static readonly BuffEffectManager _instance = new BuffEffectManager ();
		private Dictionary<int, List<BuffEffectVO>> _dict;
		private List<BuffEffectVO> _list;
		
		public static BuffEffectManager Instance {

			get{ return _instance; }

		}

		public BuffEffectManager ()
		{

		}

		public void InitData ()
		{
			using (System.IO.Stream ms = LocalDataManager.Instance.LoadProtoBufFile ("buffEffect.txt")) {
				_dict = Serializer.Deserialize<Dictionary<int,List<BuffEffectVO>>> (ms);
				ms.Close ();
				ms.Dispose ();
			}
		}

		public BuffEffectVO GetBuffEffectVO (int effectId, int typeId)
		{
			// Scans the group in order and returns the first record whose id equals typeId. A
			// missing group or a missing record gives null.
			_list = GetBuffEffectList (effectId);
			if (_list != null) {
				foreach (BuffEffectVO vo in _list) {
					if (vo.id == typeId) {
						return vo;
					}
				}
			}
			return null;
		}

		public List<BuffEffectVO> GetBuffEffectList (int effectId)
		{
			if (_dict.ContainsKey (effectId)) {
				return _dict [effectId];
			}
			return null;
		}
	}
}
