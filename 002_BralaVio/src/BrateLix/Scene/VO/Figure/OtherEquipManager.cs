/*
 * Lazily created shared instance that holds a string-keyed GoodsInfo dictionary and a fashion
 * display flag. The instance getter creates the object on first read without any locking.
 */
using System.Collections.Generic;
using BrateLix.Scene.VO.BackPack;

namespace BrateLix.Scene.VO.Figure
{
	public class OtherEquipManager
	{
		private static OtherEquipManager _instance;

		private Dictionary<string, GoodsInfo> _equipment;

		public static OtherEquipManager instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new OtherEquipManager();
				}

				return _instance;
			}
		}
		public bool fashionOnshow;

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
			// Null may be assigned here; the next read of Equipment then creates a new, empty
			// dictionary.
			set { _equipment = value; }
		}
	}
}
