// Stand-in for the Unity engine's LayerMask: layer names and numbers, and a mask of layers.

namespace UnityEngine
{
	/// A bit mask of layers; also maps layer names to numbers.
	public struct LayerMask
	{
		/// The engine's built-in layers, then the project's own layers from 8 on.
		private static readonly string[] s_layerNames = BuildNames();

		private int m_Mask;

		private static string[] BuildNames()
		{
			string[] names = new string[32];
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[5] = "UI";
			string[] user = { "NGUI", "TileLayer", "RoomLayer", "Player", "OTClip", "FixedRoom", "MovingTile" };
			for (int i = 0; i < user.Length; i++)
			{
				names[8 + i] = user[i];
			}
			return names;
		}

		/// The mask bits.
		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		/// The number of the named layer, or -1 when there is none.
		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < s_layerNames.Length; i++)
			{
				if (s_layerNames[i] != null && s_layerNames[i] == layerName)
				{
					return i;
				}
			}
			return -1;
		}

		/// The name of the layer, or an empty string when it has none.
		public static string LayerToName(int layer)
		{
			if (layer < 0 || layer >= s_layerNames.Length || s_layerNames[layer] == null)
			{
				return string.Empty;
			}
			return s_layerNames[layer];
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}
	}
}
