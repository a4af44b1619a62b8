/*
 * Lazily created shared instance that holds a string-keyed GoodsInfo dictionary. Both the instance
 * and the dictionary are created on first read, without any locking.
 */
using System.Collections.Generic;
using BrateLix.Scene.VO.BackPack;

namespace BrateLix.Scene.VO.Figure
{
	public class RankEquipManager
	{
		private static RankEquipManager _instance;

		private Dictionary<string, GoodsInfo> _equipment;
		public Dictionary<string, GoodsInfo> Equipment
		{
			get
			{
				if (_equipment == null)
				{
					_equipment = new Dictionary<string, GoodsInfo>();
				}
				return _equipment;
			}
			// Null may be assigned here; the next read of Equipment then returns a new, empty
			// dictionary.
			set { _equipment = value; }
		}

		public static RankEquipManager instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new RankEquipManager();
				}

				return _instance;
			}
		}
	}
}
