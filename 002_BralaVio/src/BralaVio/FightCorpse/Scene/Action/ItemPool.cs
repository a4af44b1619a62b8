using UnityEngine;
using BrateLix.Resources;

namespace BralaVio.FightCorpse.Scene.Action
{
	// act items (bullets, mines, turrets) are made from the prefabs Prefab/Summon/<name>; each destroys itself when done
	public class ItemPool
	{
		public static readonly ItemPool Instance = new ItemPool();

		public GameObject Search(string name)
		{
			GameObject go = ResourcesManager.Instance.InstantiateSummon(name, Vector3.zero);
			if (go != null) go.name = name;
			return go;
		}
	}
}
