/*
 * Draws a marker for each tracked character on a fixed 158 by 158 minimap, whose background sprite
 * and title come from ShowMap. AddCharacter and RemoveCharacter keep list and dict in step: dict
 * maps a character Id to its marker, and removed markers are recycled through the uiList pool.
 * From OnStart, ResetPos runs every 0.4 seconds and converts each character's world x and z into
 * map coordinates with the current scale.
 */
using UnityEngine;
using System.Collections.Generic;
using BrateLix.Resources;
using BrateLix.Scene.Characters;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class MiniMapCS:GameBehaviour
	{
		
		public UISprite bg;
		public UILabel labName;
		public Transform box;
		
		/// <summary>
		/// Minimap size in UI units; marker coordinates are measured back from these edges.
		/// </summary>
		private const float W =158;
		private const float H =158;
		
		private UISprite obj;
		
		private float _scaleX = 1;
		private float _scaleY = 1;
		
		private string _mapName = string.Empty;
		private string _bgName = string.Empty;
		
		private List<Character> list = new List<Character>();
		private List<UISprite> uiList = new List<UISprite>();
		
		private Dictionary<int, UISprite> dict = new Dictionary<int, UISprite>();
		
		private Vector3 pos = Vector3.zero;
		
		public MiniMapCS ()
		{
		}
		
		/// <summary>
		/// 初始化地图
		/// </summary>
		/// <param name='mapName'>
		/// 地图名
		/// </param>
		/// <param name='bgName'>
		/// 地图背景
		/// </param>
		public void ShowMap (string mapName, string bgName)
		{
			// The default scale of 0.002 maps 10000 world units to 20 map units.
			ShowMap(mapName, bgName, 0.002f);
		}
		
		/// <summary>
		/// 初始化地图
		/// </summary>
		/// <param name='mapName'>
		/// 地图名
		/// </param>
		/// <param name='bgName'>
		/// 地图背景地址
		/// </param>
		/// <param name='scale'>
		/// 缩放比 
		/// </param>
		public void ShowMap (string mapName, string bgName, float scale)
		{
			_mapName = mapName;
			_bgName = bgName;
			
			_scaleX = _scaleY = scale;
			
			ResetMap();
		}
		
		/// <summary>
		/// 设置相对地图宽度和高度
		/// </summary>
		/// <param name='mapName'>
		/// 地图名
		/// </param>
		/// <param name='bgName'>
		/// 地图背景地址
		/// </param>
		/// <param name='mapW'>
		/// 相对大地图宽度
		/// </param>
		/// <param name='mapH'>
		/// 相对大地图高度
		/// </param>
		public void ShowMap (string mapName, string bgName, float mapW, float mapH)
		{
			_mapName = mapName;
			_bgName = bgName;
			
			// The scale fits the whole map into the minimap: a map 790 units wide gives 158 / 790
			// = 0.2.
			_scaleX = W / mapW;
			_scaleY = H / mapH;
			
			ResetMap();
		}
		
		/// <summary>
		/// 添加一个角色
		/// </summary>
		/// <param name='charter'>
		/// Charter.
		/// </param>
		public void AddCharacter (Character charter)
		{
			// A repeated Id is ignored, so each character has one marker.
			if(!dict.ContainsKey(charter.Id)) {
				list.Add(charter);
				//取出对象
				if(uiList.Count > 0) {
					obj = uiList[0];
					uiList.RemoveAt(0);
				} else {
					obj = ResourcesManager.Instance.InstantiateHUDObject("miniMapItem").GetComponent<UISprite> ();
				}
				dict[charter.Id] = obj;
			}
		}
		
		/// <summary>
		/// 移除某角色
		/// </summary>
		/// <param name='id'>
		/// Id.
		/// </param>
		public void RemoveCharacter (int id)
		{
			foreach(Character charter in list) {
				if(charter.Id == id) {
					list.Remove(charter);
					//回收对象
					obj = dict[id];
					uiList.Add(obj);
					dict.Remove(id);
					
					// The detached marker stays in the pool until AddCharacter reuses it.
					obj.transform.parent = null;
					
					// The break is required, because continuing a foreach after List.Remove throws
					// InvalidOperationException.
					break;
				}
			}
		}
		
		/// <summary>
		/// InvokeRepeating finds ResetPos by name, so renaming that method stops the updates
		/// without a compile error.
		/// </summary>
		public override void OnStart ()
		{
			//定期更新坐标
			InvokeRepeating("ResetPos", .2f, 0.4f);
		}
		
		/// <summary>
		/// 强制更新位置
		/// </summary>
		public void ReFulsh ()
		{
			ResetPos();
		}
		
		private void ResetPos ()
		{
			foreach(Character charter in list) {
				if(dict.ContainsKey(charter.Id)) {
					obj = dict[charter.Id] as UISprite;
					pos = charter.transform.position;
					// World x and z are mirrored from the far edges: with scale 0.2, x = 100 gives
					// 158 - 20 = 138.
					pos.x = W - pos.x * _scaleX;
					pos.y = H - pos.z * _scaleY;
					pos.z = 0;
					obj.transform.localPosition = pos;
					obj.transform.localScale = Vector3.one;
					obj.transform.parent = this.box;
					// Only the player and other players get a colour; markers for other character
					// types keep the sprite they already have.
					if (charter.CharacterType == CharacterType.PLAYER) {
						obj.spriteName = "105_minMapItem_green";
					} else if (charter.CharacterType == CharacterType.OTHER_PLAYER) {
						obj.spriteName = "105_minMapItem_blue";	
					}
				}
			}
		}
		
		private void ResetMap ()
		{
			//图集名称
			bg.spriteName = _bgName;
			labName.text = _mapName;
		}
	}
}
