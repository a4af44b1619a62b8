/*
 * Holds the equipment and player-level config tables as dictionaries deserialized with
 * protobuf-net from files that LocalDataManager opens, and builds EquipVO views of goods taken
 * from GoodsListManage. InitData must run before any Get method: until then the dictionaries are
 * null, and Find throws on them. Seven of the files load through the Reset methods, which InitData
 * calls for the first load and which can be called again later to replace those tables. Lookups
 * return null for a missing key (GetWeaponUnloadCost returns 0), so callers must check the result.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using BrateLix.Local.DB;
using BrateLix.LocalData;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.VO;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.VO.Material;
using BralaVio.FightCorpse.VO.Player;

namespace BralaVio.FightCorpse.Common
{
	// equipment and player-level config tables, and EquipVO views of the player's goods
	public class EquipManager
	{
		public static readonly EquipManager Instance = new EquipManager();

		public const int MAX_STRAN_LEVEL = 100;

		private Dictionary<int, MPlayerLevelAndExp> _mPlayerLevelDic;
		private Dictionary<int, PlayerLevelVO> _playerLevelDic;
		private Dictionary<string, EquipPolishStarVO> _polishStarDic;
		private Dictionary<string, EquipPolishVO> _polishDic;
		private Dictionary<string, EquipPolishPropertiesVO> _polishPropertiesDic;
		private Dictionary<string, StrengthVO> _strengthDic;
		private Dictionary<int, MaxAttributeVO> _maxAttributeDic;
		private Dictionary<int, EquipHoleVO> _holeDic;
		private Dictionary<int, WeaponPartUnloadVO> _partUnloadDic;
		private Dictionary<string, DeComposeEquipVO> _deComposeDic;
		private Dictionary<int, MaterialComposeVO> _materialComposeDic;
		private Dictionary<string, EquiStarVO> _equiStarDic;
		private Dictionary<string, EquipUpStarProVO> _upStarProDic;
		private Dictionary<string, DropEquipConfigVO> _dropEquipConfigDic;
		private Dictionary<string, DropEquipProValueVO> _dropEquipProValueDic;
		private Dictionary<int, WeaponAndExpVO> _weaponExpDic;

		/// <summary>
		/// Only ResetMaterialComposeConfig assigns this list. A caller that kept the previous list
		/// still holds the old data after a reset.
		/// </summary>
		public List<MaterialComposeListVO> MaterialComposeListVO { get; private set; }

		/// <summary>
		/// Ten dictionaries load directly. The remaining six dictionaries and the compose list come
		/// from the Reset methods, the same calls that reload them.
		/// </summary>
		public void InitData()
		{
			_mPlayerLevelDic = Load<Dictionary<int, MPlayerLevelAndExp>>("mplayerlevel.txt");
			_playerLevelDic = Load<Dictionary<int, PlayerLevelVO>>("playerlevel.txt");
			_polishPropertiesDic = Load<Dictionary<string, EquipPolishPropertiesVO>>("equippolishproperties.txt");
			_maxAttributeDic = Load<Dictionary<int, MaxAttributeVO>>("maxattribute.txt");
			_holeDic = Load<Dictionary<int, EquipHoleVO>>("equiphole.txt");
			_partUnloadDic = Load<Dictionary<int, WeaponPartUnloadVO>>("weaponpartunload.txt");
			_upStarProDic = Load<Dictionary<string, EquipUpStarProVO>>("equipupstarpro.txt");
			_dropEquipConfigDic = Load<Dictionary<string, DropEquipConfigVO>>("dropequipconfig.txt");
			_dropEquipProValueDic = Load<Dictionary<string, DropEquipProValueVO>>("dropequipprovalue.txt");
			_weaponExpDic = Load<Dictionary<int, WeaponAndExpVO>>("weaponexp.txt");
			ResetEquipPolishConfig();
			ResetStrengthConfig();
			ResetDeComposeEquipConfig();
			ResetMaterialComposeConfig();
			ResetEquiStarConfig();
		}

		/// <summary>
		/// T must be the root type the file was written with. The using block disposes the stream
		/// even when Deserialize throws.
		/// </summary>
		private T Load<T>(string file)
		{
			using (Stream input = LocalDataManager.Instance.LoadProtoBufFile(file))
			{
				T data = Serializer.Deserialize<T>(input);
				input.Close();
				return data;
			}
		}

		/// <summary>
		/// Returns null instead of throwing KeyNotFoundException for a missing key; V is limited to
		/// classes so that null is a valid result.
		/// </summary>
		private static V Find<K, V>(Dictionary<K, V> dic, K key) where V : class
		{
			V value;
			return dic.TryGetValue(key, out value) ? value : null;
		}

		// reload a table from its file
		public void ResetEquipPolishConfig()
		{
			_polishStarDic = Load<Dictionary<string, EquipPolishStarVO>>("equippolishstar.txt");
			_polishDic = Load<Dictionary<string, EquipPolishVO>>("equippolish.txt");
		}

		public void ResetStrengthConfig()
		{
			_strengthDic = Load<Dictionary<string, StrengthVO>>("strength.txt");
		}

		public void ResetDeComposeEquipConfig()
		{
			_deComposeDic = Load<Dictionary<string, DeComposeEquipVO>>("decomposeequip.txt");
		}

		public void ResetMaterialComposeConfig()
		{
			_materialComposeDic = Load<Dictionary<int, MaterialComposeVO>>("materialcompose.txt");
			MaterialComposeListVO = Load<List<MaterialComposeListVO>>("materialcomposelist.txt");
		}

		public void ResetEquiStarConfig()
		{
			_equiStarDic = Load<Dictionary<string, EquiStarVO>>("equipstar.txt");
		}

		public MPlayerLevelAndExp GetMPlayerLevelAndExp(int level) { return Find(_mPlayerLevelDic, level); }

		public PlayerLevelVO GetPlayerLevelVO(int level) { return Find(_playerLevelDic, level); }

		// key "type_star"
		public EquipPolishStarVO GetEquipPolishStar(string key) { return Find(_polishStarDic, key); }

		// key "type_quality"
		public EquipPolishVO GetEquipPolish(string key) { return Find(_polishDic, key); }

		// key "type_quality_field"
		public EquipPolishPropertiesVO GetEquipPolishPropertiesVO(string key) { return Find(_polishPropertiesDic, key); }

		// key "type_subtype_level"
		public StrengthVO GetStrengthVO(string key) { return Find(_strengthDic, key); }

		public MaxAttributeVO GetMaxAttributeVO(int level) { return Find(_maxAttributeDic, level); }

		// hole 1..4
		public EquipHoleVO GetEquipHoleVO(int hole) { return Find(_holeDic, hole); }

		// gold to unload a part of that star
		public int GetWeaponUnloadCost(int star)
		{
			// A star missing from the table costs 0 gold instead of failing.
			WeaponPartUnloadVO vo = Find(_partUnloadDic, star);
			return vo == null ? 0 : vo.gold;
		}

		// key "type_subtype_star"
		public DeComposeEquipVO GetDeComposeEquipVO(string key) { return Find(_deComposeDic, key); }

		public MaterialComposeVO GetMaterialComposeVO(int goods_id) { return Find(_materialComposeDic, goods_id); }

		// key "goodsId_star"
		public EquiStarVO GetEquiStarVO(string key) { return Find(_equiStarDic, key); }

		// key "type_star"
		public EquipUpStarProVO GetEquipUpStarProVO(string key) { return Find(_upStarProDic, key); }

		// key "type_star"
		public DropEquipConfigVO GetDropEquipConfigVO(string key) { return Find(_dropEquipConfigDic, key); }

		// key "type_star_field"
		public DropEquipProValueVO GetDropEquipProValueVO(string key) { return Find(_dropEquipProValueDic, key); }

		public WeaponAndExpVO GetWeaponAndExpVO(int level) { return Find(_weaponExpDic, level); }

		public string GetQualityName(int quality)
		{
			// The key is built from the number; for example, quality 3 looks up "QUALITY_3". An
			// untranslated key comes back as the key text itself.
			return LanguageManager.Instance.GetValueByKey("QUALITY_" + quality);
		}

		public bool isEquip(int type)
		{
			// Six equipment kinds count as equipment; any other type id gives false.
			return type == (int)EquipType.WEAPON || type == (int)EquipType.DEF_EQUIP || type == (int)EquipType.PART
				|| type == (int)EquipType.RING || type == (int)EquipType.WING || type == (int)EquipType.CORNER;
		}

		// gun bodies are subtype 100..105
		public bool isweapon(int subtype)
		{
			// Both ends are inclusive: 100 and 105 are guns, 99 and 106 are not.
			return subtype >= 100 && subtype <= 105;
		}

		public EquipVO GetEquipById(int id)
		{
			// If getGoodsInfo gives null, the result is null through GetEquipByGoodsInfo.
			return GetEquipByGoodsInfo(GoodsListManage.Instance.getGoodsInfo(id));
		}

		public EquipVO GetEquipByGoodsInfo(GoodsInfo info)
		{
			// Null info gives null rather than an empty EquipVO.
			if (info == null) return null;
			EquipVO vo = new EquipVO();
			// id is the goods instance id and basicId its goods type id; initProperties fills the
			// rest from info.
			vo.id = info.id;
			vo.basicId = info.goods_id;
			vo.name = info.name;
			vo.initProperties(info);
			return vo;
		}

		// the goods in the backpack
		public List<EquipVO> GetEquipList()
		{
			// One EquipVO per backpack entry, in the order Values enumerates them.
			List<EquipVO> list = new List<EquipVO>();
			foreach (GoodsInfo info in GoodsListManage.Instance.BackPackGoodsList.Values)
			{
				list.Add(GetEquipByGoodsInfo(info));
			}
			return list;
		}
	}
}
