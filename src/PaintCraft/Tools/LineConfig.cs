using System;
using UnityEngine;

namespace PaintCraft.Tools
{
	//What the next stroke uses; one instance in the paint scene, shared by the pen, size and colour parts.
	public class LineConfig : MonoBehaviour
	{
		public Brush Brush;
		public ColorConfig Color = new ColorConfig();
		public float Scale = 1f;
	}

	[Serializable]
	public class ColorConfig
	{
		public Color Color = UnityEngine.Color.black;
	}
}
