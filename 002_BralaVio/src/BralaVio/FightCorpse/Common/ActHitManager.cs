/*
 * Loads the act and hit tables from local protobuf files into id-keyed dictionaries on one shared
 * instance, and looks entries up by id. InitData must run before either lookup, because both
 * dictionaries stay null until it does.
 */
using System.Collections.Generic;
using ProtoBuf;
using BrateLix.Scene.VO.Fight;
using BrateLix.LocalData;
namespace BralaVio.FightCorpse.Common
{
	public class ActHitManager
	{
		
		private static readonly ActHitManager _instance = new ActHitManager ();
		private Dictionary<int, ActVO> _act;
		private Dictionary<int, HitVO> _hit;

		public static ActHitManager Instance {
			get{ return _instance; }
		}

		public ActHitManager ()
		{

		}

		public void InitData ()
		{
			// Each load builds a fresh dictionary and replaces any table loaded earlier.
			using (System.IO.Stream ms = LocalDataManager.Instance.LoadProtoBufFile ("act.txt")) {
				_act = Serializer.Deserialize<Dictionary<int,ActVO>> (ms);
				ms.Close ();
				ms.Dispose ();
			}
			using (System.IO.Stream ms = LocalDataManager.Instance.LoadProtoBufFile ("hit.txt")) {
				_hit = Serializer.Deserialize<Dictionary<int,HitVO>> (ms);
				ms.Close ();
				ms.Dispose ();
			}
		}

		public ActVO GetActVOById (int actId)
		{
			// An unknown id gives null rather than throwing.
			if (_act.ContainsKey (actId)) {
				return _act [actId];
			}
			return null;
		}

		public HitVO GetHitVOById (int hitId)
		{
			if (_hit.ContainsKey (hitId)) {
				return _hit [hitId];
			}
			return null;
		}
	}
}
