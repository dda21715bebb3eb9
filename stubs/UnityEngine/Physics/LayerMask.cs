// Stand-in for UnityEngine.LayerMask (Unity engine): a bit mask of layers and the fixed table of layer names.
namespace UnityEngine
{
	public partial struct LayerMask
	{
		// Unity's built-in layers, then the project's own (the names its code asks for). SharkMove's trigger
		// treats layer 19 as the raft, so the raft's "Foundation" sits there.
		private static readonly string[] Names = BuildNames();

		private static string[] BuildNames()
		{
			var names = new string[32];
			names[0] = "Default";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[5] = "UI";
			names[8] = "Station";
			names[9] = "Item";
			names[10] = "Enemy";
			names[11] = "Wall";
			names[12] = "Island";
			names[13] = "DropContainer";
			names[19] = "Foundation";
			return names;
		}

		private int _mask;

		public static implicit operator int(LayerMask mask) => mask._mask;

		public static implicit operator LayerMask(int mask) => new LayerMask { _mask = mask };

		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < Names.Length; i++)
			{
				if (Names[i] != null && Names[i] == layerName)
				{
					return i;
				}
			}
			return -1;
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string layerName in layerNames)
			{
				int layer = NameToLayer(layerName);
				if (layer != -1)
				{
					mask |= 1 << layer;
				}
			}
			return mask;
		}
	}
}
