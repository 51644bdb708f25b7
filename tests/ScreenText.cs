using System.Linq;

namespace Tests
{
	public static class ScreenText
	{
		/// <summary>What the screen shows under the path, one object a line, without the indents.</summary>
		public static string Flat(this MainScene scene, string path)
		{
			return string.Join("\n", scene.game.Do("screen " + path).Split('\n').Select(line => line.Trim()));
		}
	}
}
