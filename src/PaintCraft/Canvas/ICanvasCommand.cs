/*
 * Contract for a canvas operation that can be undone and redone, with hooks before and after the
 * command.
 */
namespace PaintCraft.Canvas
{
	public interface ICanvasCommand
	{
		void BeforeCommand();
		void AfterCommand();
		void Undo();
		void Redo();
	}
}
