using UnityEngine;

public class TriggerEndGame : MonoBehaviour
{
  public DelaySceneLoader sceneLoader;
  public Animation finalAnimation;
  public float delay;

  private bool played;

  void OnTriggerEnter(Collider other)
  {
    if (enabled == false) return;
    if (other.gameObject.tag == "Player" && !played)
    {
      // played is set only when Play runs, so entering again during the delay schedules it again.
      Invoke("Play", delay);
    }
  }

  void Play()
  {
    played = true;
    finalAnimation.Play();

    if (sceneLoader != null)
    {
      // The same delay is used a second time for the scene load.
      sceneLoader.Load(delay);
    }
  }
}
