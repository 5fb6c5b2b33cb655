/*
 * On the Player's first entry, waits delay seconds, plays the final animation and, if a loader is
 * set, calls its Load with that same delay.
 */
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
      Invoke("Play", delay);
      played = true;
    }
  }

  void Play()
  {
    played = true;
    finalAnimation.Play();

    if (sceneLoader != null)
    {
      sceneLoader.Load(delay);
    }
  }
}
