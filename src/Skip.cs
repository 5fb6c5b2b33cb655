using UnityEngine;
using UnityEngine.SceneManagement;

public class Skip : MonoBehaviour
{
	// Use this for initialization
	void Start ()
  {
  }
	
	// Update is called once per frame
	void Update ()
  {		
	}

  /// <summary>
  /// The scene name must match an entry in the build settings.
  /// </summary>
  public void OnSkip()
  {
    SceneManager.LoadScene("Menu");
  }
}
