// Stand-in for Unity's engine: immediate-mode GUI; it draws nothing and records each control for the console.
namespace UnityEngine
{
	public static class GUI
	{
		public static string TextField(Rect position, string text)
		{
			PlayerLoop.GuiDrawn.Add("TextField " + position + ": " + text);
			return text;
		}

		public static bool Button(Rect position, string text)
		{
			PlayerLoop.GuiDrawn.Add("Button " + position + ": " + text);
			return false;
		}
	}
}
