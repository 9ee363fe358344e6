using System.Collections.Generic;

namespace PaintCraft.Canvas
{
	//Undo history of canvas commands (newest last); the oldest drop out past MaxSteps.
	public class UndoManager
	{
		public int MaxSteps = 20;
		List<ICanvasCommand> commands = new List<ICanvasCommand>();

		public void Push(ICanvasCommand cmd)
		{
			commands.Add(cmd);
			while (commands.Count > MaxSteps)
			{
				commands.RemoveAt(0);
			}
		}

		public bool HasUndo()
		{
			return commands.Count > 0;
		}

		public bool Undo()
		{
			if (commands.Count == 0)
			{
				return false;
			}
			ICanvasCommand cmd = commands[commands.Count - 1];
			commands.RemoveAt(commands.Count - 1);
			cmd.Undo();
			return true;
		}
	}
}
