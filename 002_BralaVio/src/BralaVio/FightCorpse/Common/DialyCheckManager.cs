/*
 * Holds the daily check-in table loaded from a local protobuf file and keeps the check-in list
 * that the server sends with command 59002. It also decides, once per instance lifetime, whether
 * the check-in window should open. InitData fills the table, and the list stays empty until server
 * data arrives.
 */
using System.Collections.Generic;
using ProtoBuf;
using BralaVio.FightCorpse.VO.DialyCheck;
using BrateLix.LocalData;
using BrateLix.Net.Command;
using BrateLix.Scene.DialyCheck;
using BrateLix.Scene;

namespace BralaVio.FightCorpse.Common
{
	public class DialyCheckManager : BaseManager
	{
		private Dictionary<string, BasicDialyCheckVO> _dic;
		private static readonly DialyCheckManager _instance = new DialyCheckManager ();
		public int month;
		public int totalDay;
		public List<DialyCheckVO> dialyCheckList = new List<DialyCheckVO> ();
		private bool showDialyCheckWin = true;
		public DialyCheckManager ()
		{
		}
		
		public void InitData ()
		{
			using (System.IO.Stream ms = LocalDataManager.Instance.LoadProtoBufFile ("dialycheck.txt")) {
				_dic = Serializer.Deserialize<Dictionary<string,BasicDialyCheckVO>> (ms);
				ms.Close ();
				ms.Dispose ();
			}
		}
		public static DialyCheckManager Instance {
			get{ return _instance; }
		}

		public Dictionary<string,BasicDialyCheckVO> DialyCheckDic {
			get {
				return _dic;
			}
		}

		public BasicDialyCheckVO GetDialyCheckVO (string key)
		{
			if (_dic.ContainsKey (key)) {
				return _dic [key];
			}
			return null;
		}
		public override void OnReceiveServerData (int cmd, BaseCommand data)
		{
			switch (cmd) {
			case 59002:
				UpdateDailyCheckList (data);
				break;
			}
		}
		public void UpdateDailyCheckList (BaseCommand data)
		{
			dialyCheckList = data.dialyCheckList;
		}
		public bool CheckShowDialyCheckWin ()
		{
			// The first call clears the flag whatever its result, so later calls always return
			// false. The first call returns true only if some entry has status 1.
			if (showDialyCheckWin) {
				showDialyCheckWin = false;
				List<DialyCheckVO> list = DialyCheckManager.Instance.dialyCheckList;
				foreach (DialyCheckVO vo in list) {
					if (vo.status == 1) {
						return true;
					}
				}
			}
			return false;
		}
	}
}
