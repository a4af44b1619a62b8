/*
 * Shows a 158 by 158 window onto a 300 by 300 minimap that follows the player. The player's marker
 * is kept apart from other characters, which are tracked in list and dict with a pool of recycled
 * markers. From OnStart, ResetPos runs every 0.4 seconds. It maps the player's world x and z into
 * map units, pins the player marker at the window centre while the player is in the middle band,
 * offsets the background, and places the other markers relative to that offset.
 */
using BrateLix.Scene.Characters;
using System.Collections.Generic;
using UnityEngine;
using BrateLix.Resources;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class MiniMapFlowPlayer:GameBehaviour
	{
		public UISprite bg;
		public UILabel labName;
		public Transform box;
		private Character player;
		private UISprite playerObj;
		
		/// <summary>
		/// Full map size in UI units; SW and SH are the visible window, and half of it (79) bounds
		/// the centred band.
		/// </summary>
		private const float W =300;
		private const float H =300;
		
		private const float SW = 158;
		private const float SH = 158;
		
		private UISprite obj;
		
		private float _scaleX = 3;
		private float _scaleY = 3;
		
		private string _mapName = string.Empty;
		private string _bgName = string.Empty;
		
		private List<Character> list = new List<Character>();
		private List<UISprite> uiList = new List<UISprite>();
		
		private Dictionary<int, UISprite> dict = new Dictionary<int, UISprite>();
		
		private Vector3 pos = Vector3.zero;
		private Vector3 bgPos = Vector3.zero;
		private Vector3 playerPos = Vector3.zero;
		public MiniMapFlowPlayer ()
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
			// The default scale of 3 turns a world position of 10 into 30 map units.
			ShowMap(mapName, bgName, 3);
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
			
			// The scale fits the whole map into 300 units: a map 100 units wide gives 3.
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
			// The player gets its own marker outside list and dict, so RemoveCharacter never
			// touches it; the marker starts at the last value held in pos.
			if(charter.CharacterType == CharacterType.PLAYER) {
				player = charter;
				playerObj = ResourcesManager.Instance.InstantiateHUDObject("miniMapItem").GetComponent<UISprite>();
				playerObj.spriteName = "105_minMapItem_green";
				playerObj.transform.localPosition = pos;
				playerObj.transform.localScale = Vector3.one;
				playerObj.transform.parent = box;
				return;
			}
			
			// For other characters, a repeated Id is ignored, and pooled markers are reused before
			// new ones are made.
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
					
					obj.transform.parent = null;
					
					// The break is required, because continuing a foreach after List.Remove would
					// throw.
					break;
				}
			}
		}
		
		/// <summary>
		/// ResetPos is invoked by name, 0.2 seconds after start and then every 0.4 seconds.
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
			// Nothing moves, other characters included, until AddCharacter has been given the
			// player.
			if(player == null) {
				return;
			}
			
			pos = player.transform.position;
			pos.x = pos.x * _scaleX;
			pos.y = pos.z * _scaleY;
			pos.z = 0;
			playerPos = pos;
			
			// Between 79 and 221 the player marker stays at the window centre: map x 100 is shown
			// at 79, while map x 50 is shown at 50.
			if(pos.x >= SW / 2 && pos.x <= W - SW / 2) {
				pos.x = SW / 2;
			}
			
			if(pos.y >= SH / 2 && pos.y <= H - SH / 2) {
				pos.y = SH / 2;
			}
			
			playerObj.transform.localPosition = pos;
			playerObj.transform.localScale = Vector3.one;
			// The background offset is 0 up to 79 and otherwise half the player's map coordinate:
			// map x 100 gives 50.
			if(playerPos.x <= SW / 2) {
				pos.x = 0;
			} else {
				pos.x = 0.5f * playerPos.x;
			}
			
			if(playerPos.y <= SH / 2) {
				pos.y = 0;
			} else {
				pos.y = 0.5f * playerPos.y;
			}
			
			bgPos = pos;
			bg.transform.localPosition = pos;
			
			foreach(Character charter in list) {
				if(dict.ContainsKey(charter.Id)) {
					obj = dict[charter.Id] as UISprite;
					pos = charter.transform.position;
					// Other markers add the same background offset, so they move with the
					// background.
					pos.x = pos.x * _scaleX + bgPos.x;
					pos.y = pos.z * _scaleY + bgPos.y;
					pos.z = 0;
					
					obj.spriteName = "105_minMapItem_blue";
					obj.transform.localPosition = pos;
					obj.transform.localScale = Vector3.one;
					obj.transform.parent = this.box;
					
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
