/*
 * On the Player's first entry, enables or disables a hand tremor of the chosen type.
 */
using UnityEngine;

public class TriggerTremor : MonoBehaviour
{
  public ActionType actionType;

  public HandTremor.TremorType tremorType;
  public float delay;
  public float time;

  private bool triggered;

  public enum ActionType
  {
    Enable,
    Disable
  }

  void OnTriggerEnter(Collider other)
  {
    if (enabled == false || triggered == true)
    {
      return;
    }

    if (other.tag == "Player")
    {
      // With delay 0, Play runs within this same call instead of through Invoke.
      if(delay != 0)
      {
        Invoke("Play", delay);
      }
      else
      {
        Play();
      }
      triggered = true;
    }
  }

  private void Play()
  {
    // A time of 0 selects the HandTremor overloads that take no duration.
    if(time != 0)
    {
      switch (actionType)
      {
        case ActionType.Enable:
          HandTremor.EnableTremor(tremorType, time);
          break;
        case ActionType.Disable:
          HandTremor.DisableTremor(tremorType, time);
          break;
      }
    }
    else
    {
      switch (actionType)
      {
        case ActionType.Enable:
          HandTremor.EnableTremor(tremorType);
          break;
        case ActionType.Disable:
          HandTremor.DisableTremor(tremorType);
          break;
      }
    }

  }
}
