/*
 * Plays the white flash animation delay seconds after the Player first enters this trigger.
 */
using UnityEngine;

public class TriggerWhiteFlash : MonoBehaviour
{
  public Animation animationWhite;
  public float delay;

  private bool triggered;

  void OnTriggerEnter(Collider other)
  {
    if (enabled == false || triggered == true)
    {
      return;
    }

    if (other.tag == "Player")
    {
      Invoke("Play", delay);
      triggered = true;
    }
  }

  private void Play()
  {
    animationWhite.Play();
  }
}
