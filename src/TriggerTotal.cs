/*
 * When the Player enters and stop is false, plays clipAudio and clipAnimaionTotal once; setting
 * stop beforehand keeps the trigger from firing.
 */
using UnityEngine;

public class TriggerTotal : MonoBehaviour
{
  public Animation _Animation;
  public AnimationClip clipAnimaionTotal;
  public AudioSource _AudioSource;
  public AudioClip clipAudio;
  public bool stop;

  void OnTriggerEnter(Collider other)
  {
    if (enabled == false) return;
    if (other.gameObject.tag == "Player" && !stop)
    {
      _AudioSource.clip = clipAudio;
      _AudioSource.Play();
      _Animation.clip = clipAnimaionTotal;
      _Animation.Play();
      stop = true;
    }
  }

}
