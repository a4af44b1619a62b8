// Writes the config data Resources/Config/<name>.bytes (protobuf-net) from the readable sources Data/<name>.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ProtoBuf;
using BrateLix.Local.DB;
using BrateLix.Scene.Shop.Vo;
using BrateLix.Scene.Task;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.Fight;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.VO.TuJian;
using BrateLix.Scene.VO.map;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.VO;
using BralaVio.FightCorpse.VO.BasicRole;
using BralaVio.FightCorpse.VO.DialyCheck;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.VO.Funciton;
using BralaVio.FightCorpse.VO.LiBao;
using BralaVio.FightCorpse.VO.Material;
using BralaVio.FightCorpse.VO.Player;
using BralaVio.FightCorpse.VO.Role;
using BralaVio.FightCorpse.VO.Sociaty;
using BralaVio.FightCorpse.VO.drop;

namespace DataGen
{
	/// <summary>
	/// Every entry of Tables is one run step: the key is the base name of both the source and the
	/// output file, and the value is the root type handed to both the JSON reader and protobuf-net.
	/// Protobuf data carries field numbers, not type names, so the game has to read each file with
	/// this same root type.
	/// </summary>
	public static class Program
	{
		// table name -> the root type the game deserializes
		private static readonly Dictionary<string, Type> Tables = new Dictionary<string, Type> {
			{ "goodsBasic", typeof(Dictionary<int, GoodsBasic>) },
			{ "equipproperty", typeof(Dictionary<string, EquipPropertyVo>) },
			{ "tujian", typeof(Dictionary<string, TuJianVO>) },
			{ "badword", typeof(List<string>) },
			{ "act", typeof(Dictionary<int, ActVO>) },
			{ "hit", typeof(Dictionary<int, HitVO>) },
			{ "drop", typeof(Dictionary<int, DropVO>) },
			{ "SociatyTrem", typeof(SociatyTremVO) },
			{ "Sociaty", typeof(List<SociatySuperviseVO>) },
			{ "buffEffect", typeof(Dictionary<int, List<BuffEffectVO>>) },
			{ "betGoods", typeof(Dictionary<int, BetGoodsConfigVo>) },
			{ "roleBorn", typeof(BasicRoleConveretVO) },
			{ "coefficient", typeof(Dictionary<string, float>) },
			{ "functionlock", typeof(Dictionary<int, FuncitonLockVO>) },
			{ "Map", typeof(Dictionary<int, CityVO>) },
			{ "roleCareer", typeof(Dictionary<int, CareerVO>) },
			{ "fubenaward", typeof(Dictionary<string, FuBenAwardVO>) },
			{ "newstep", typeof(Dictionary<int, NewStepVO>) },
			{ "monster", typeof(Dictionary<int, MostXMlVO>) },
			{ "sound", typeof(Dictionary<int, AudioVO>) },
			{ "weapon2skill", typeof(Dictionary<int, WeaponTypeVO>) },
			{ "dialycheck", typeof(Dictionary<string, BasicDialyCheckVO>) },
			{ "shop", typeof(Dictionary<int, ShopGoodsVo>) },
			{ "cashshop", typeof(Dictionary<int, CashShopVO>) },
			{ "libao", typeof(Dictionary<int, LiBaoVO>) },
			{ "randname", typeof(List<RandNameVo>) },
			{ "skill", typeof(Dictionary<int, SkillVo>) },
			{ "task", typeof(Dictionary<int, TaskVO>) },
			{ "mplayerlevel", typeof(Dictionary<int, MPlayerLevelAndExp>) },
			{ "playerlevel", typeof(Dictionary<int, PlayerLevelVO>) },
			{ "equippolishstar", typeof(Dictionary<string, EquipPolishStarVO>) },
			{ "equippolish", typeof(Dictionary<string, EquipPolishVO>) },
			{ "equippolishproperties", typeof(Dictionary<string, EquipPolishPropertiesVO>) },
			{ "strength", typeof(Dictionary<string, StrengthVO>) },
			{ "maxattribute", typeof(Dictionary<int, MaxAttributeVO>) },
			{ "equiphole", typeof(Dictionary<int, EquipHoleVO>) },
			{ "weaponpartunload", typeof(Dictionary<int, WeaponPartUnloadVO>) },
			{ "decomposeequip", typeof(Dictionary<string, DeComposeEquipVO>) },
			{ "materialcompose", typeof(Dictionary<int, MaterialComposeVO>) },
			{ "materialcomposelist", typeof(List<MaterialComposeListVO>) },
			{ "equipstar", typeof(Dictionary<string, EquiStarVO>) },
			{ "equipupstarpro", typeof(Dictionary<string, EquipUpStarProVO>) },
			{ "dropequipconfig", typeof(Dictionary<string, DropEquipConfigVO>) },
			{ "dropequipprovalue", typeof(Dictionary<string, DropEquipProValueVO>) },
			{ "weaponexp", typeof(Dictionary<int, WeaponAndExpVO>) },
		};

		/// <summary>
		/// Returns 0 once every table is written. Nothing is caught, so a missing source, JSON that
		/// does not fit its type, or a write error ends the run with an exception. Tables written
		/// before that point stay on disk, and later ones are not produced.
		/// </summary>
		public static int Main(string[] args)
		{
			// Paths are anchored at the project folder rather than the working directory, so the
			// tool finds Data and Resources wherever it is started from.
			string root = FindProjectRoot();
			string dataDir = Path.Combine(root, "Data");
			string outDir = Path.Combine(root, "Resources", "Config");
			// CreateDirectory does nothing when the folder already exists, and File.Create below
			// overwrites old .bytes files, so a rerun replaces every listed table.
			Directory.CreateDirectory(outDir);
			// Comments and trailing commas are accepted in hand-edited JSON. An unknown member is
			// an error, so a misspelled field name stops the run instead of being dropped
			// silently. The resolver modifier decides which members exist at all.
			JsonSerializerOptions options = new JsonSerializerOptions {
				ReadCommentHandling = JsonCommentHandling.Skip,
				AllowTrailingCommas = true,
				UnmappedMemberHandling = JsonUnmappedMemberHandling.Disallow,
				TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { ProtoMembersOnly } }
			};
			foreach (KeyValuePair<string, Type> table in Tables)
			{
				// A table listed in Tables without its .json file makes ReadAllText throw
				// FileNotFoundException.
				string json = File.ReadAllText(Path.Combine(dataDir, table.Key + ".json"));
				// Dictionary tables with int keys are read from JSON property names; for example,
				// {"3": {...}} gives key 3 in a Dictionary<int, ...>.
				object data = JsonSerializer.Deserialize(json, table.Value, options);
				using (FileStream output = File.Create(Path.Combine(outDir, table.Key + ".bytes")))
				{
					// NonGeneric serializes by the runtime type of data, which is the table's root
					// type as deserialized.
					Serializer.NonGeneric.Serialize(output, data);
				}
				Console.WriteLine("Config/" + table.Key + ".bytes");
			}
			return 0;
		}

		// the JSON members of a protobuf contract are its ProtoMember fields, by their C# names
		private static void ProtoMembersOnly(JsonTypeInfo info)
		{
			// Only object contracts marked [ProtoContract] are rewritten. Dictionaries, lists,
			// primitives and classes without the attribute keep the default member handling.
			if (info.Kind != JsonTypeInfoKind.Object || info.Type.GetCustomAttribute<ProtoContractAttribute>() == null) return;
			// Clearing removes the default public-property members, so a property without
			// ProtoMember can't be filled from JSON and, under Disallow, becomes an unknown-member
			// error.
			info.Properties.Clear();
			// NonPublic is included because a ProtoMember field may be private. Private fields
			// declared in a base class are not returned by GetFields on the derived type.
			foreach (FieldInfo field in info.Type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
			{
				if (field.GetCustomAttribute<ProtoMemberAttribute>() == null) continue;
				// The JSON name is the exact C# field name, with no camel-casing and not the proto
				// number.
				JsonPropertyInfo property = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
				FieldInfo f = field;
				property.Get = o => f.GetValue(o);
				property.Set = (o, v) => f.SetValue(o, v);
				info.Properties.Add(property);
			}
		}

		// 002_BralaVio: the folder above this program that holds BralaVio.csproj
		private static string FindProjectRoot()
		{
			// Starts at the folder of the built executable and climbs parent folders until one
			// holds the project file.
			DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
			while (dir != null && !File.Exists(Path.Combine(dir.FullName, "BralaVio.csproj"))) dir = dir.Parent;
			// Reaching the file-system root without finding the project file ends the run here.
			if (dir == null) throw new DirectoryNotFoundException("BralaVio.csproj not found above " + AppContext.BaseDirectory);
			return dir.FullName;
		}
	}
}
