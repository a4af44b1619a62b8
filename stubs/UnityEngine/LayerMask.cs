// Stand-in of the Unity engine: LayerMask and the project's fixed table of layer names.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		/// <summary>
		/// Layer numbers come from this fixed table, not from project settings as in Unity.
		/// </summary>
		private static readonly Dictionary<string, int> Layers = new Dictionary<string, int> {
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 },
			{ "GUI", 8 }, { "Player", 9 }, { "mapsystem", 11 }, { "Monster", 13 }, { "OtherPlayer", 14 },
			{ "Robot", 17 }, { "DH", 19 }
		};

		private int _mask;

		public int value { get { return _mask; } set { _mask = value; } }

		public static int NameToLayer(string layerName)
		{
			int layer;
			return layerName != null && Layers.TryGetValue(layerName, out layer) ? layer : -1;
		}

		public static implicit operator int(LayerMask mask) { return mask._mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m._mask = intVal; return m; }
	}
}
