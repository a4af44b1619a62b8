/*
 * Central loader for game assets. Every load goes through ResLoad, which asks
 * ResourceManager.Instance for the object at a path built from one of the static folder prefixes
 * plus a name. The instantiate helpers load a prefab and clone it with a position, Euler rotation
 * and scale; when the prefab is missing they log and return null. Textures are kept in a
 * dictionary keyed by full path, and the shown prefab loaders do not cache. Initialize must run
 * before ClearPrefab, because only Initialize creates prefabDic.
 */
using UnityEngine;
using System.Collections; 
using System.Collections.Generic;
using System;
using BrateLix.Core;
namespace BrateLix.Resources
{
	public class ResourcesManager
	{
		public static string HUD_Prefab_Path = "Prefab/HUD";
		public static string Player_Prefab_Path = "Prefab/Role";
		public static string NPC_Prefab_Path = "Prefab/NPC";
		public static string Monster_Prefab_Path = "Prefab/Monster";
		public static string Robot_Prefab_Path = "Prefab/Robot";
		public static string Goods_Texture_Path = "Goods";
		public static string Avatar_Texture_Path ="Avatar";
		public static string Skill_Texture_Path = "skill";
		public static string Summon_Prefab_Path = "Prefab/Summon";
		public static string Weapon_Prefab_Path = "Prefab/Weapon";
		
		public static string Skill_Prefab_Effect = "Prefab/Effect";
		/// <summary>
		/// Unlike most prefixes this one already ends in a slash, so LoadDamage appends the name
		/// with no separator. AudioClip_Path and Texture_Path end the same way.
		/// </summary>
		public static string Skill_Prefab_Damage = "Prefab/Damage/";
		public static string Drop_Prefab_Path = "Prefab/Drop";
		public static string Animation_Prefab_Path = "Animations";
		public static string PhysicMaterial_Prefab_Path = "Prefab/PhysicMaterial";
		public static string AudioClip_Path = "Sounds/";
		
		public static string Texture_Path = "Texture/";


		private Dictionary<string,GameObject> prefabDic; 
		/// <summary>
		/// Texture cache keyed by the path after Texture_Path is prepended, e.g.
		/// LoadSkillIcon("fire") is stored under "Texture/skill/fire".
		/// </summary>
		private Dictionary<string, Texture> dict = new Dictionary<string, Texture> ();

		public ResourcesManager ()
		{
		}

		//Singleton
		private static readonly ResourcesManager instance = new ResourcesManager();
		public static ResourcesManager Instance
		{
			get
			{
				return instance;
			}
		}

		/// <summary>
		/// Until this runs prefabDic is null, so a ClearPrefab call made earlier throws.
		/// </summary>
		public void Initialize()
		{ 
			prefabDic = new Dictionary<string, GameObject>();
		}

		public GameObject LoadGameObject(string path)
		{
			return ResLoad(path) as GameObject;	
		}
		
		public PhysicMaterial LoadPhysicMaterial(string name)
		{
			return ResLoad(PhysicMaterial_Prefab_Path+"/"+name) as PhysicMaterial;	
		}
		public RuntimeAnimatorController InstantiateAnimatorController(string name)
		{
			return (RuntimeAnimatorController)ResLoad(Animation_Prefab_Path + "/" +  name);
		}
		
		public GameObject InstantiateHUDObject (string name)
		{
			return InstantiateGameObject (HUD_Prefab_Path + "/" + name, 
				Vector3.zero,
				Vector3.zero,
				Vector3.one);
		}
		
		public GameObject InstantiatePlayerObject(string name, Vector3 position)
		{
			return InstantiateGameObject (Player_Prefab_Path + "/" + name, 
				position,
				Vector3.zero,
				Vector3.one);
		}


		public GameObject InstantiateDrop (string name, Vector3 position)
		{
			return InstantiateGameObject (Drop_Prefab_Path + "/" + name, 
				position,
				Vector3.zero,
				Vector3.one);
		}
		
		public GameObject InstantiateWeapon (string name, Vector3 position)
		{
			return InstantiateGameObject(Weapon_Prefab_Path + "/" + name, 
				position,
				Vector3.zero,
				Vector3.one);
		}
		
		public GameObject InstantiateSummon (string name, Vector3 position)
		{
			return InstantiateGameObject(Summon_Prefab_Path + "/" + name, 
				position,
				Vector3.zero,
				Vector3.one);
		}
		public GameObject InstantiateEffect (string name, Vector3 position)
		{
			return InstantiateGameObject(Skill_Prefab_Effect + "/" + name, 
				position,
				Vector3.zero,
				Vector3.one);
		}
		
		public GameObject InstantiateGameObject(string path)
		{
			return InstantiateGameObject(path,
                Vector3.zero,  
                Vector3.zero,
                new Vector3(1,1,1));
		}
		/// <summary>
		/// rotation holds Euler angles in degrees for Quaternion.Euler. scale is written to
		/// localScale after cloning and overrides the prefab's own scale.
		/// </summary>
		public GameObject InstantiateGameObject(string path, Vector3 position, Vector3 rotation, Vector3 scale)
		{
			GameObject prefab = LoadPrefab(path);
			if(prefab != null)
			{
				GameObject go = GameObject.Instantiate(prefab, 
					position, Quaternion.Euler(rotation)) as GameObject;
				go.transform.localScale = scale;
				return go;
			}
			
			Debug.Log("Resources Miss:" + path);
			return null;			
		}

		public GameObject LoadDamage(string name)
		{
			return GameObject.Instantiate(LoadPrefab(Skill_Prefab_Damage + name)) as GameObject;
		}
		public GameObject LoadPrefab(string path) 
		{ 
			GameObject go = ResLoad(path) as GameObject;
			return go;
		}


		public void DestoryGameObject(GameObject go)
		{
			if(MainManager.Instance != null)
			{
				MainManager.Instance.StartCoroutine(Destory(go));	
			}
			GameObject.Destroy(go);
		}
		
		
		public IEnumerator Destory(GameObject go)
		{
			NGUITools.Destroy(go);
			yield return 1;
		}
		
		/// <summary>
		/// 添加子对象
		/// </summary>
		/// <param name="parent">父节点</param>
		/// <param name="go"></param>
		/// <returns></returns>
		public static GameObject AddChild( GameObject parent,  GameObject go )
		{
			// Puts go under parent and resets its local position, rotation and scale so it sits at
			// the parent's origin. It copies the parent's layer onto go only, not onto go's
			// children. When either argument is null, go is returned untouched.
			if (go != null && parent != null)
			{
				Transform t = go.transform;
				t.parent = parent.transform;
				t.localPosition = Vector3.zero;
				t.localRotation = Quaternion.identity;
				t.localScale = Vector3.one;
				go.layer = parent.layer;
			}
			return go;
		}
		public void UnInitialize()
		{
			
		}
		
		/// <summary>
		/// The single gateway to ResourceManager.Instance.GetObject, so every loader in this class
		/// resolves paths the same way.
		/// </summary>
		private UnityEngine.Object ResLoad(string path)
		{
            return ResourceManager.Instance.GetObject(path);
		}
		
		public Texture LoadMonsterSkin(string name)
		{
			return LoadTexture("Monster/" + name);
		}
		
		/// <summary>
		/// Checks the cache first. On a miss it loads and stores the result even when that result
		/// is null, so a missing texture keeps returning null until ClearPrefab empties the cache.
		/// </summary>
		public Texture LoadTexture(string name)
		{
			name = Texture_Path + name;
			if (this.dict.ContainsKey(name))
			{
				return dict[name];
			}
			Texture tex = ResLoad(name) as Texture;
			dict[name] = tex;
			return tex;
		}
		
		/// <summary>
		/// D4 pads to at least four digits: 7 gives "Items/item0007" and 12345 gives
		/// "Items/item12345". This path skips the texture cache.
		/// </summary>
		public Texture2D LoadIcon(int iconId)
		{
			return (Texture2D) ResLoad ("Items/item" + (iconId).ToString ("D4"));
		}
		
		/// <summary>
		/// If the requested icon is missing, falls back to the texture named null in the goods
		/// folder. Both lookups go through the cache.
		/// </summary>
		public Texture LoadGoodsIcon(string name)
		{
			Texture texture = LoadTexture(Goods_Texture_Path + "/" + name);
			if(texture == null)
			{
				texture = LoadTexture (Goods_Texture_Path + "/null");
			}
			return texture;
		}
		
		public Texture LoadCashShopIcon(string name)
		{
			Texture texture = LoadTexture("Shop/" + name);
			if(texture == null)
			{
				texture = LoadTexture (Goods_Texture_Path + "/null");
			}
			return texture;
		}
		public Texture LoadPlayerAvatar(string name)
		{
			return LoadTexture(Avatar_Texture_Path + "/" + name);
		}
		
		public Texture LoadSkillIcon(string name)
		{
            return LoadTexture(Skill_Texture_Path + "/" + name);
		}
		
		public Shader LoadShader(string name)
		{
			return ResLoad ("Shader/" + name) as Shader;
		}
		/// <summary>
		/// Empties both dictionaries, so textures requested afterwards are fetched again through
		/// ResLoad.
		/// </summary>
		public void ClearPrefab()
		{
			this.prefabDic.Clear();
			this.dict.Clear();
		}
	} 
} 
