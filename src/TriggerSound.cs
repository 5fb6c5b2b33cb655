/*
 * Plays Clip once, delay seconds after the Player first enters, and pans the source over the
 * clip's length by stereoCurve; the default curve stays at 0, which is centre.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class TriggerSound : MonoBehaviour
{
  public AudioSource audioSource;
  public AudioClip Clip;
  public float volumeMultiplyer = 1.0f;
  public AnimationCurve stereoCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0));

  public float delay;
  private bool played;
  private float duration;

  // Use this for initialization
  void Start()
  {
    audioSource = GetComponent<AudioSource>();
    duration = Clip.length;
  }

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
    audioSource.clip = Clip;
    audioSource.PlayOneShot(audioSource.clip, volumeMultiplyer);
    StartCoroutine(ChangeStereo());

  }

  IEnumerator ChangeStereo()
  {
    float startTime = Time.time;
    while (Time.time - startTime <= duration)
    {
      // t runs from 0 to 1 over the clip, e.g. 2 s into a 4 s clip gives 0.5.
      float t = (Time.time - startTime) / duration;
      audioSource.panStereo = stereoCurve.Evaluate(t);
      yield return null;
    }
  }
}
