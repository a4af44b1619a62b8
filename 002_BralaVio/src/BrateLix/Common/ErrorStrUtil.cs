/*
 * Turns numeric server result codes into Chinese player messages: getTransmitStr for refused
 * teleports, getTaskStr for quest accept and hand-in results. Both are plain lookups. Any code
 * below a method's range, or without a case, yields string.Empty, so an empty result means no
 * message rather than a specific reason.
 */
using UnityEngine;
namespace BrateLix.Common
{
	public class ErrorStrUtil
	{
		/// <summary>
		/// Codes 11–16 and 21–22 are player states that block teleporting, and 31–36 are places
		/// teleporting is barred from. Gaps such as 17–20 or 23–30 fall through the switch and
		/// return empty.
		/// </summary>
		public static string getTransmitStr (int index)
		{
			if (index < 11) {
				return string.Empty;
			}
			string n= string.Empty;
			switch (index) {
			case 11: n ="死亡状态不能传送"; break;
			case 12: n ="蓝名状态不能传送"; break;
			case 13: n ="战斗状态不能传送"; break;
			case 14: n ="打坐状态不能传送"; break;
			case 15: n ="凝神修炼状态不能传送"; break;
			case 16: n ="挖矿状态不能传送"; break;
			case 21: n ="红名（罪恶值>=450）状态不能传送"; break;
			case 22: n ="运镖(跑商)状态不能传送"; break;
			case 31: n ="副本不能传送"; break;
			case 32: n ="氏族领地不能传送"; break;
			case 33: n ="竞技场不能传送"; break;
			case 34: n ="封神台不能传送"; break;
			case 35: n ="秘境不能传送"; break;
			case 36: n ="神岛不能传送"; break;
			}
			return n;
		}
		
		/// <summary>
		/// 100 means success, 101–119 cover accept failures, and 200–212 cover further state and
		/// completion failures. Codes 120–199 have no case and return empty.
		/// </summary>
		public static string getTaskStr(int index)
		{
			if (index < 100) {
				return string.Empty;
			}
						string n = string.Empty;
						switch (index) {
						case 100: n ="成功"; break;
						case 101: n ="没有这个任务，不能接！"; break;
						case 102: n =""; break;
						case 103: n ="您的等级不足，不能接！"; break;
						case 104: n ="您的部落不符合，不能接！"; break;
						case 105: n ="您的职业不符合，不能接！"; break;
						case 106: n ="前置任务未完成，不能接！"; break;
						case 107: n ="不能重复接该任务！"; break;
						case 108: n ="循环次数不对"; break;
						case 109: n ="您还没有加入氏族，不能接！"; break;
						case 110: n ="兑换物品数量不足！"; break;
						case 111: n ="您的任务手续费不足，不能接！"; break;
						case 112: n ="您的背包空间不足，不能接!"; break;
						case 113: n ="超时"; break;
						case 114: n ="已经有运镖任务"; break;
						case 115: n ="今天接镖次数达到上限"; break;
						case 116: n ="进入副本失败!不能接"; break;
						case 117: n ="今天已经运完氏族镖，不能接"; break;
						case 118: n ="您不是族长或者长老，不能接"; break;
						case 119: n ="氏族运镖押金不足，不能接"; break;
						case 200: n ="战场状态不能氏族运镖"; break;
						case 201: n ="任务未完成"; break;
						case 202: n ="背包空间不足！不能完成"; break;
						case 203: n ="没有加入氏族，不能完成"; break;
						case 204: n ="任务押金不足！不能完成"; break;
						case 205: n ="完成失败"; break;
						case 206: n ="答题状态不能接镖"; break;
						case 207: n ="运镖状态不能跑商"; break;
						case 208: n ="当天跑商次数已满"; break;
						case 209: n ="运镖（跑商）场景不符合，不能接"; break;
						case 210: n ="运镖时间过短，请稍候再提交任务"; break;
						case 211: n ="跑商没有相应的商牌"; break;
						case 212: n ="你没有结婚，不能接该任务"; break;
						}
						return n;			
		}
	}
}
