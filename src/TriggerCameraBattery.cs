/*
 * Sets the camera's battery status delay seconds after the Player first enters this trigger; with
 * no CameraManager assigned, the component removes itself in Awake.
 */
using UnityEngine;

public class TriggerCameraBattery : MonoBehaviour
{
  public CameraManager cameraManager;
  public CameraManager.BatteryStatus status;
  public float delay;

  private bool triggered;

  void Awake()
  {
    if(cameraManager == null)
    {
      Destroy(this);
      return;
    }
  }

  void OnTriggerEnter(Collider other)
  {
    if (enabled == false || triggered == true)
    {
      return;
    }

    if (other.tag == "Player")
    {
      Invoke("SetStatus", delay);
      triggered = true;
    }
  }

  private void SetStatus()
  {
    cameraManager.SetBatteryStatus(status);
  }
}
