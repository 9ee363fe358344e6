using UnityEngine;

namespace PaintCraft.Tools
{
	//A painting tool asset: its name is the tool name soundSubs.drawStart switches on
	//("Pencil Tool", "Brush Tool", "Crayon Tool", "Ink Tool", "Bucket Tool", "Eraser Tool", "Magnifier").
	public class Brush : ScriptableObject
	{
		public enum ToolKind {
			Pen,		//round dabs in the line colour
			Bucket,		//flood fill up to the outline
			Eraser,		//round dabs in white
			Magnifier	//no paint: a drag pans the zoomed view
		}

		public ToolKind Kind = ToolKind.Pen;

		//dab diameter in canvas pixels at LineConfig.Scale 1
		public float Size = 8f;
	}
}
