/*
 * Defines record types serialized with protobuf-net through their ProtoMember tags, plus MData, a
 * LitJson JsonData subclass used as an in-memory table of JSON rows. MData keeps its rows as a
 * JSON array and queries them by linear scans. A caller sets a filter with where, then calls find
 * for the first matching row or select for all of them. order returns a sorted copy through a
 * static field read by the shared comparer. save registers the table in BaseModle.saveDataList
 * under its name field, so name should be set before saving.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using ProtoBuf;
using LitJson;


namespace BrateLix.Local.DB
{
	#region 所有实体
	/// <summary>
	/// Protobuf contract of integer stats. The ProtoMember numbers are the wire tags, so
	/// renumbering or reusing one breaks reading data written with the old numbers.
	/// </summary>
	[ProtoContract]
	public class MAttribute{

		[ProtoMember(1)]
		public int ant_penetration;
		[ProtoMember(2)]
		public int attack;
		[ProtoMember(3)]
		public int att_distan;
		[ProtoMember(4)]
		public int bullet_num;
		[ProtoMember(5)]
		public int cfq_anti;
		[ProtoMember(6)]
		public int crit;
		[ProtoMember(7)]
		public int crit_hurt;
		[ProtoMember(8)]
		public int def;
		[ProtoMember(9)]
		public int dodge;
		[ProtoMember(10)]
		public int energy;
		[ProtoMember(11)]
		public int euip_drop;
		[ProtoMember(12)]
		public int exp_get;
		[ProtoMember(13)]
		public int glod_get;
		[ProtoMember(14)]
		public int hit;
		[ProtoMember(15)]
		public int hp;
		[ProtoMember(16)]
		public int id;
		[ProtoMember(17)]
		public int jjbq_anti;
		[ProtoMember(18)]
		public int penetration;
		[ProtoMember(19)]
		public int player_id;
		[ProtoMember(20)]
		public int qjq_anti;
		[ProtoMember(21)]
		public int reload_speed;
		[ProtoMember(22)]
		public int sdq_anti;
		[ProtoMember(23)]
		public int skill_cd;
		[ProtoMember(24)]
		public int skill_effct_delay;
		[ProtoMember(25)]
		public int skill_effect_anti;
		[ProtoMember(26)]
		public int skill_tigger;
		[ProtoMember(27)]
		public int speed;
		[ProtoMember(28)]
		public int ten;
		[ProtoMember(29)]
		public int tjbq_anti;
		[ProtoMember(30)]
		public int weapon_speed;
		[ProtoMember(31)]
		public int wxcfq_anti;

	}


	/// <summary>
	/// Rows are the array elements of the base JsonData. Filter state is kept per instance, while
	/// the sort field is shared by all instances.
	/// </summary>
	public class MData : JsonData {
		/// <summary>
		/// MData用于保存数据到全局控制器
		/// </summary>
		public string name;//name用于保存本次的数据表名称

		/// <summary>
		/// Stays set after where until replaced, so later find or select calls on this instance
		/// reuse it. A null value means every row matches.
		/// </summary>
		private JsonData htwhere;//where条件哈希表

		/// <summary>
		/// Static because SortCompare is static and cannot reach instance state. It is meaningful
		/// only while order is sorting.
		/// </summary>
		private static string order_fieldname = string.Empty;    //需要进行排序的字段名称

		/// <summary>
		/// Gets a value indicating whether this model is null.
		/// </summary>
		/// <value><c>true</c> if this instance is null; otherwise, <c>false</c>.</value>
		public bool IsNull{
			// Count relies on this to return zero, rather than asking the base for a count, when
			// the base serializer produces an empty string.
			get{
				if(base.ToJson() == string.Empty){
					return true;
				}
				return false;
			}
		}
		
		/// <summary>
		/// 设置Wheref
		/// </summary>
		/// <returns>The where.</returns>
		/// <param name="where">Where.</param>
		public MData where(JsonData where){
			// Returns this so a query can be chained, as in table.where(cond).find().
			htwhere = where;
			return this;
		}

		/// <summary>
		/// 从数据表中根据where获取一条数据
		/// </summary>
		/// <returns>The find.</returns>
		public JsonData find(){
			// Scans in insertion order and returns the first row accepted by Checkwhere. It
			// returns null when nothing matches or the table is empty.
			for(int i = 0;i < Count;i++){
				var rs = base[i];
				if(Checkwhere(rs)){
					return rs;
				}
			}
			return null;
		}
		
		
		/// <summary>
		/// 从数据表中根据where获取多条数据
		/// </summary>
		/// <returns>The find all.</returns>
		public MData select(){
			// The result is a new MData with no name and no filter. Rows go in through add without
			// saving, so the result is not registered globally.
			var collection = new MData();
			for(int i = 0;i < Count;i++){
				var rs = base[i];
				if(Checkwhere(rs)){
					collection.add(rs);
				}
			}
			return collection;
		}
		
		/// <summary>
		/// 对数据表进行排序
		/// </summary>
		/// <returns>The get list.</returns>
		/// <param name="fieldname">Filedname.</param>
		public MData order(string fieldname){//order排序方法，按整数值升序排列
			// Must be assigned before Sort runs, because SortCompare reads the field name from
			// here.
			order_fieldname = fieldname;
			var collection = new MData();
			// Sorting a separate list leaves this table's own row order unchanged.
			List<JsonData> list = new List<JsonData>();
			for(int i = 0;i < Count;i++){
				list.Add(base[i]);
			}
			// List.Sort is not a stable sort, so rows with equal keys may come out in any relative
			// order.
			list.Sort(SortCompare);
			foreach(var row in list){
				collection.add(row);
			}
			return collection;
		}

        //Order的排序规则
		private static int SortCompare(JsonData data1,JsonData data2){
			// Compares the field as integers, not as text. For values "3" and "10", the comparison
			// gives 3 < 10, so the result is -1; a text comparison would put "10" first. int.Parse
			// throws when the field's text is not an integer.
			int rt = 1;
			int strcmp1 = int.Parse(data1[order_fieldname].ToString());
			int strcmp2 = int.Parse(data2[order_fieldname].ToString());
			if(strcmp1 < strcmp2){
				rt = -1;
			}else if(strcmp1 == strcmp2){
				rt = 0;
			}
			return rt;
		}
		
		/// <summary>
		/// 根据where条件验证指定的数据是否
		/// </summary>
		/// <returns><c>true</c>, if checkwhere was successful, <c>false</c> otherwise.</returns>
		/// <param name="ht">Ht.</param>
		private bool Checkwhere(JsonData ht){
			// The condition must be an object-type JsonData for the IDictionary cast. Each
			// condition with a non-null value must equal the row's field after ToString and
			// lowercasing; conditions with null values are skipped. For example, a condition of
			// "Abc" matches a row value of "abc".
			if(htwhere != null){
				foreach(System.Collections.DictionaryEntry e in (System.Collections.IDictionary)htwhere){
					if(e.Value != null && e.Value.ToString().ToLower() != ht[e.Key.ToString()].ToString().ToLower()){
						return false;
					}
				}
			}
			return true;
		}
		
		/// <summary>
		/// 保存数据到全局数据列表
		/// </summary>
		public void save(){
			// Inserts on the first save and replaces the stored entry on later saves with the same
			// name.
			if(!BaseModle.saveDataList.ContainsKey(name)){
				BaseModle.saveDataList.Add(name,this);
			}else{
				BaseModle.saveDataList[name] = this;
			}
		}
		
		/// <summary>
		/// 添加数据，isSave为true时保存
		/// </summary>
		/// <param name="isSave">If set to <c>true</c> is save.</param>
		public int add(JsonData data,bool isSave){
			// A new MData has no JSON type yet, so it is switched to an array first so that
			// base.Add appends a row.
			if(!base.IsArray){//不是数组，则转换成数组类型
				base.SetJsonType(JsonType.Array);
			}
			base.Add(data);
			if(isSave){
				save();
			}
			// Always returns 0, whatever the row's position.
			return 0;
		}
		
		/// <summary>
		/// 添加数据（重点：该处不实现对数据的写入）
		/// </summary>
		/// <param name="data">Data.</param>
		public int add(JsonData data){
			// Defaults isSave to false. select and order use this overload, so the collections
			// they build are never saved.
			return this.add(data,false);
		}
		
		/// <summary>
		/// 获取当前数据Count
		/// </summary>
		/// <value>The count.</value>
		new public int Count{
			// Declared with new, so it hides JsonData.Count. Code holding this object as a plain
			// JsonData gets the base count instead. Every loop in this class goes through this
			// version.
			get{
				if(IsNull){
					return 0;
				}
				return base.Count;
			}
		}

		/// <summary>
		/// Goes through the IList interface to remove the row at index.
		/// </summary>
		public void RemoveAt(int index){
			((IList)this).RemoveAt(index);
		}


		/// <summary>
		/// Builds the array text by joining each row's own ToJson with commas; an empty table gives
		/// "[]". Like Count, this hides the base method only for MData-typed references.
		/// </summary>
		new public string ToJson(){
			if(base.IsArray){
				string rt = string.Empty;		
				for(int i = 0;i < Count;i ++)
				{
					JsonData rs = base[i];
					if(rt == string.Empty){
						rt = rs.ToJson();
					}else{
						rt = rt+","+rs.ToJson();
					}
				}
				rt = "["+rt+"]";
				return rt;
			}else{
				return base.ToJson();
			}
			
		}

	}

	/// <summary>
	/// Protobuf contract of integer and string fields. The tag numbers fix the wire layout, so a
	/// new field needs an unused tag.
	/// </summary>
	[ProtoContract]
	public class MFuben{

		[ProtoMember(1)]
		public int city_id;
		[ProtoMember(2)]
		public string drop;
		[ProtoMember(3)]
		public int drop_id;
		[ProtoMember(4)]
		public int f_time;
		[ProtoMember(5)]
		public int id;
		[ProtoMember(6)]
		public int map_id;
		[ProtoMember(7)]
		public int player_id;
		[ProtoMember(8)]
		public string rand;
		[ProtoMember(9)]
		public int status;

	}

	/// <summary>
	/// Contract with tags 1 through 57, mixing integer stats with string fields such as holes and
	/// parts. Existing tags must keep their numbers for serialized data to remain readable.
	/// </summary>
	[ProtoContract]
	public class MPlayerGoodsVO{

		[ProtoMember(1)]
		public int ant_penetration;
		[ProtoMember(2)]
		public int attack;
		[ProtoMember(3)]
		public int att_distan;
		[ProtoMember(4)]
		public int bullet_num;
		[ProtoMember(5)]
		public int cfq_anti;
		[ProtoMember(6)]
		public int crit;
		[ProtoMember(7)]
		public int crit_hurt;
		[ProtoMember(8)]
		public int def;
		[ProtoMember(9)]
		public int dodge;
		[ProtoMember(10)]
		public int energy;
		[ProtoMember(11)]
		public int euip_drop;
		[ProtoMember(12)]
		public int exp;
		[ProtoMember(13)]
		public int exp_get;
		[ProtoMember(14)]
		public int glod_get;
		[ProtoMember(15)]
		public int goods_id;
		[ProtoMember(16)]
		public string goods_name;
		[ProtoMember(17)]
		public int hit;
		[ProtoMember(18)]
		public string holes;
		[ProtoMember(19)]
		public int hp;
		[ProtoMember(20)]
		public int id;
		[ProtoMember(21)]
		public int isUpStar;
		[ProtoMember(22)]
		public int jjbq_anti;
		[ProtoMember(23)]
		public int level;
		[ProtoMember(24)]
		public int level_stren_num;
		[ProtoMember(25)]
		public int location;
		[ProtoMember(26)]
		public int max_exp;
		[ProtoMember(27)]
		public int max_stren;
		[ProtoMember(28)]
		public int motility;
		[ProtoMember(29)]
		public int mp;
		[ProtoMember(30)]
		public string new_polish_pro;
		[ProtoMember(31)]
		public int num;
		[ProtoMember(32)]
		public string parts;
		[ProtoMember(33)]
		public int penetration;
		[ProtoMember(34)]
		public int player_id;
		[ProtoMember(35)]
		public int polish_num;
		[ProtoMember(36)]
		public string polish_pro;
		[ProtoMember(37)]
		public int qjq_anti;
		[ProtoMember(38)]
		public int quality;
		[ProtoMember(39)]
		public string randpro;
		[ProtoMember(40)]
		public int reload_speed;
		[ProtoMember(41)]
		public int sdq_anti;
		[ProtoMember(42)]
		public int sell_price;
		[ProtoMember(43)]
		public int skillId;
		[ProtoMember(44)]
		public int skill_cd;
		[ProtoMember(45)]
		public int skill_effct_delay;
		[ProtoMember(46)]
		public int skill_effect_anti;
		[ProtoMember(47)]
		public int skill_tigger;
		[ProtoMember(48)]
		public int speed;
		[ProtoMember(49)]
		public int star;
		[ProtoMember(50)]
		public int stren_num;
		[ProtoMember(51)]
		public int subtype;
		[ProtoMember(52)]
		public int ten;
		[ProtoMember(53)]
		public int tired;
		[ProtoMember(54)]
		public int tjbq_anti;
		[ProtoMember(55)]
		public int type;
		[ProtoMember(56)]
		public int weapon_speed;
		[ProtoMember(57)]
		public int wxcfq_anti;

	}

	/// <summary>
	/// Contract of per-level stat fields plus level, exp and top. The tags run from 1 to 31 in
	/// field order.
	/// </summary>
	[ProtoContract]
	public class MPlayerLevelAndExp{

		[ProtoMember(1)]
		public int attack;
		[ProtoMember(2)]
		public int att_distan;
		[ProtoMember(3)]
		public int bullet_num;
		[ProtoMember(4)]
		public int cfq_anti;
		[ProtoMember(5)]
		public int crit;
		[ProtoMember(6)]
		public int crit_hurt;
		[ProtoMember(7)]
		public int def;
		[ProtoMember(8)]
		public int dodge;
		[ProtoMember(9)]
		public int energy;
		[ProtoMember(10)]
		public int euip_drop;
		[ProtoMember(11)]
		public int exp;
		[ProtoMember(12)]
		public int exp_get;
		[ProtoMember(13)]
		public int glod_get;
		[ProtoMember(14)]
		public int hit;
		[ProtoMember(15)]
		public int hp;
		[ProtoMember(16)]
		public int jjbq_anti;
		[ProtoMember(17)]
		public int level;
		[ProtoMember(18)]
		public int penetration;
		[ProtoMember(19)]
		public int qjq_anti;
		[ProtoMember(20)]
		public int reload_speed;
		[ProtoMember(21)]
		public int sdq_anti;
		[ProtoMember(22)]
		public int skill_cd;
		[ProtoMember(23)]
		public int skill_effct_delay;
		[ProtoMember(24)]
		public int skill_effect_anti;
		[ProtoMember(25)]
		public int skill_tigger;
		[ProtoMember(26)]
		public int speed;
		[ProtoMember(27)]
		public int ten;
		[ProtoMember(28)]
		public int tjbq_anti;
		[ProtoMember(29)]
		public int top;
		[ProtoMember(30)]
		public int weapon_speed;
		[ProtoMember(31)]
		public int wxcfq_anti;

	}

	/// <summary>
	/// The largest contract here, with tags 1 through 70. weapon takes the last tag, 70, after the
	/// alphabetically ordered fields, so new fields should start at 71.
	/// </summary>
	[ProtoContract]
	public class MPlayerVO{

		[ProtoMember(1)]
		public int accid;
		[ProtoMember(2)]
		public string accname;
		[ProtoMember(3)]
		public int ant_penetration;
		[ProtoMember(4)]
		public int arena_max_num;
		[ProtoMember(5)]
		public int arena_open;
		[ProtoMember(6)]
		public int arena_rank;
		[ProtoMember(7)]
		public int arena_score;
		[ProtoMember(8)]
		public int attack;
		[ProtoMember(9)]
		public int att_distan;
		[ProtoMember(10)]
		public int bullet_num;
		[ProtoMember(11)]
		public int career;
		[ProtoMember(12)]
		public int cash;
		[ProtoMember(13)]
		public int cell_num;
		[ProtoMember(14)]
		public int cfq_anti;
		[ProtoMember(15)]
		public int challeng_open;
		[ProtoMember(16)]
		public int crit;
		[ProtoMember(17)]
		public int crit_hurt;
		[ProtoMember(18)]
		public int def;
		[ProtoMember(19)]
		public int dodge;
		[ProtoMember(20)]
		public int energy;
		[ProtoMember(21)]
		public int energy_time;
		[ProtoMember(22)]
		public int equip;
		[ProtoMember(23)]
		public int euip_drop;
		[ProtoMember(24)]
		public int exp;
		[ProtoMember(25)]
		public int exp_get;
		[ProtoMember(26)]
		public int exp_lim;
		[ProtoMember(27)]
		public int glod_get;
		[ProtoMember(28)]
		public int gold;
		[ProtoMember(29)]
		public int hit;
		[ProtoMember(30)]
		public int honour;
		[ProtoMember(31)]
		public int hp;
		[ProtoMember(32)]
		public int hp_lim;
		[ProtoMember(33)]
		public int id;
		[ProtoMember(34)]
		public int jjbq_anti;
		[ProtoMember(35)]
		public int last_action_time;
		[ProtoMember(36)]
		public string last_login_ip;
		[ProtoMember(37)]
		public int last_login_time;
		[ProtoMember(38)]
		public int level;
		[ProtoMember(39)]
		public int love;
		[ProtoMember(40)]
		public int max_energy;
		[ProtoMember(41)]
		public int mp;
		[ProtoMember(42)]
		public int mp_lim;
		[ProtoMember(43)]
		public int newstep;
		[ProtoMember(44)]
		public string nickname;
		[ProtoMember(45)]
		public int online_time;
		[ProtoMember(46)]
		public int penetration;
		[ProtoMember(47)]
		public int prev_login_time;
		[ProtoMember(48)]
		public int qjq_anti;
		[ProtoMember(49)]
		public int reg_time;
		[ProtoMember(50)]
		public int relive_times;
		[ProtoMember(51)]
		public int reload_speed;
		[ProtoMember(52)]
		public int sdq_anti;
		[ProtoMember(53)]
		public int sex;
		[ProtoMember(54)]
		public int skill_cd;
		[ProtoMember(55)]
		public int skill_effct_delay;
		[ProtoMember(56)]
		public int skill_effect_anti;
		[ProtoMember(57)]
		public int skill_tigger;
		[ProtoMember(58)]
		public int sn;
		[ProtoMember(59)]
		public int speed;
		[ProtoMember(60)]
		public int status;
		[ProtoMember(61)]
		public int ten;
		[ProtoMember(62)]
		public int tired;
		[ProtoMember(63)]
		public int tjbq_anti;
		[ProtoMember(64)]
		public int tried;
		[ProtoMember(65)]
		public int tried_time;
		[ProtoMember(66)]
		public int vip;
		[ProtoMember(67)]
		public int vip_time;
		[ProtoMember(68)]
		public int weapon_speed;
		[ProtoMember(69)]
		public int wxcfq_anti;
		[ProtoMember(70)]
		public string weapon;
	}

/// <summary>
/// Minimal contract holding only accid and accname, under tags 1 and 2.
/// </summary>
[ProtoContract]
	public class MUser{

		[ProtoMember(1)]
		public int accid;
		[ProtoMember(2)]
		public string accname;

	}

        #endregion
    }
