using UnityEngine;

/// <summary>
/// The host's part: builds the scene, a GameObject with the debug panel, and hands standard input
/// to the player, which presses the panel button that each line names.
/// </summary>
public class Program
{
	static void Main ()
	{
		GameObject gb = new GameObject ();
		gb.AddComponent<SDKTest> ();
		PlayerLoop.Run (System.Console.In);
	}
}
