/*
 * Pairs an icon id and type with its loaded Texture.
 */
using UnityEngine;

namespace BrateLix.Scene.VO
{
	public class IconVo//图标数据
	{
		public int id;
		public int type;
		public Texture bitmapData;
	}
}
