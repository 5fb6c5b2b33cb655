using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds the name of a scene, set in the inspector, and loads it after a delay.
/// </summary>
public class DelaySceneLoader : MonoBehaviour
{
	public string sceneName;

	public string GetSceneName ()
	{
		return sceneName;
	}

	public void Load (float delay)
	{
		Invoke ("LoadScene", delay);
	}

	void LoadScene ()
	{
		SceneManager.LoadScene (sceneName);
	}
}
