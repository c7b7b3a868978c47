/*
 * The game's one way to change scene: Goto loads the named scene in place of the current one.
 */
using UnityEngine.SceneManagement;

public static class Preloader
{
	public static void Goto(string sceneName)
	{
		SceneManager.LoadScene(sceneName);
	}
}
