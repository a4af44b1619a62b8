/*
 * Singleton that looks up a ring skill by ring type id and level.
 */
using System;
using System.Collections.Generic;
using BrateLix.Scene.VO.BlessRing;

namespace BrateLix.Scene.BlessRing
{
	
	public class BlessRingManager
	{
		private static BlessRingManager _instance;
		private Dictionary<int,List<RingSkillVO>> _ringModel;
		
		public BlessRingManager()
		{
			_ringModel = new Dictionary<int, List<RingSkillVO>>();
		}
		
		/// <summary>
		/// Lazily created on first access.
		/// </summary>
		public static BlessRingManager instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new BlessRingManager();
				}
				return _instance;
			}
		}
		
		public void parseXMLData()
		{
		}
		
		/// <summary>
		/// Levels are 1-based: level 1 reads index 0. A level of 0 or below, a level past the list
		/// length, or an unknown type id returns null.
		/// </summary>
		public RingSkillVO getRingSkillVO(int typeId,int lv)
		{
			RingSkillVO vo = null;
			List<RingSkillVO> arr;
			_ringModel.TryGetValue(typeId, out arr);
			if(arr != null && lv > 0 && lv <= arr.Count)
			{
				vo = arr[lv-1];
			}
			return vo;
		}
	}
}
