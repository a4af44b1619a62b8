/*
 * Shows visual effects by name and reuses their instances. World effects keep one shared instance
 * per name, so showing one again moves and replays the same object. Other effects come from a
 * per-name pool that PushEffect refills, and a new instance is made when the pool is empty.
 * Results pass through the shared effectObj field, which Search and Create set before the caller
 * reads it.
 */
using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.Scene.Effect;
using BrateLix.Resources;

namespace BralaVio.FightCorpse.Common
{
	public class EffectManager
	{
		private static EffectManager _instance;
		private Dictionary<string,GameObject> dict;
		private Dictionary<string,List<GameObject>> listDict;
		private List<GameObject> list;
		private GameObject effectObj;
		private BasicEffect effCls;

		public EffectManager ()
		{
			dict = new Dictionary<string,GameObject> ();
			listDict = new Dictionary<string, List<GameObject>> ();
			
		}
		public void Clean ()
		{
			if (list != null) {
				list.Clear ();
			}
			dict.Clear ();
			listDict.Clear ();
		}

		public static EffectManager Instance {
			get{ 
				if (_instance == null) {
					_instance = new EffectManager ();
				}
				return _instance; 
			}	
		}

		public GameObject ShowEffect (Vector3 worldPos, string name,Vector3 front, bool isWorld)
		{
			Search (name,isWorld);
			if (effectObj != null) {
				effCls = effectObj.GetComponent<BasicEffect> ();
				effCls.Play (worldPos,front);
			}
			return effectObj;
		}

		public GameObject ShowEffect (Vector3 worldPos, string name, Vector3 front)
		{
			return ShowEffect (worldPos, name, front,true);
		}
		public GameObject ShowEffect (Vector3 worldPos,string name)
		{
			return ShowEffect (worldPos,name,Vector3.zero);
		}
		/// <summary>
		/// Always makes a fresh instance and bypasses both the shared world instances and the
		/// pools.
		/// </summary>
		public GameObject CreateEffect (Vector3 worldPos, string name,Vector3 front)
		{
			Create (name);
			if (effectObj != null) {
				effCls = effectObj.GetComponent<BasicEffect> ();
				effCls.Play (worldPos,front);
			}
			return effectObj;
		}
		public void StopEffect (string name)
		{
			// Stopping an effect that was never shown creates its world instance first.
			Search (name,true);
			if (effectObj != null) {
				effCls = effectObj.GetComponent<BasicEffect> ();
				effCls.Stop ();
			}
		}

		public void PushEffect (GameObject effect)
		{
			// Only accepts names that a non-world ShowEffect has already pooled. The pool key is
			// the object name, which Create sets to the effect name.
			if(effect != null && listDict.ContainsKey(effect.name)){
				list = listDict[effect.name];
				list.Add (effect);
			}
		}

		private void Search (string name, bool isWorld)
		{
			if (isWorld) {
				if (dict.ContainsKey(name)) {
					effectObj = dict [name];
				} else {
					Create (name);
					dict [name] = effectObj;
				}
			} else {
				if (listDict.ContainsKey(name)) {
					list = listDict [name];
				} else {
					list = new List<GameObject> ();
					listDict[name] = list;
				}
				// Takes the first pooled object and removes it from the pool, so the same instance
				// is not handed out twice before it is pushed back.
				if (list.Count > 0) {
					effectObj = list [0];
					list.Remove (effectObj);
				} else {
					Create (name);
				}
			}

		}

		private void Create (string name)
		{
			effectObj = ResourcesManager.Instance.InstantiateEffect (name, Vector3.one);
			if (effectObj != null) {
				effectObj.name = name;
				AddCmpt (effectObj);
			}
		}
		private void AddCmpt (GameObject obj)
		{
			BasicEffect eff = obj.GetComponent<BasicEffect> ();
			if(eff != null){
				return ;
			}
			// Ensures each created effect has one BasicEffect for ShowEffect and StopEffect to
			// play or stop.
			obj.AddComponent<BasicEffect> ();
		}

	}
}
