/*
 * The first time the Player enters this trigger, waits delay seconds, then asks the CameraManager
 * for glitches of the chosen strength lasting time.
 */
using UnityEngine;

public class TriggerCameraGlitch : MonoBehaviour
{
  public CameraManager cameraManager;
  public CameraManager.GlitchesStrength strength;
  public float time;

  public float delay;

  private bool played;

	
  void OnTriggerEnter(Collider other)
  {
    if (enabled == false || played == true)
    {
      return;
    }

    if (other.tag == "Player")
    {
      Invoke("EnableGlitches", delay);
      played = true;
    }
  }

  private void EnableGlitches()
  {
    cameraManager.EnableGlitches(strength, time);
  }
}
