/*
 * Starts or stops a ball's looping animation and sound once, delay seconds after the Player first
 * enters this trigger. Awake finds the AudioSource and Animation under ball and removes this
 * component if any of them is missing. Starting plays the animation and then the sound after
 * soundOffset. Stopping cuts the sound at once and lets the animation run to near the end of its
 * current cycle.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Animator))]
public class TriggerBall : MonoBehaviour
{
  public GameObject ball;
  public TriggerType triggerType;
  public float soundOffset;
  public float delay;

  private AudioSource ballAudio;
  private Animation ballAnimation;
  private string animName;

  private bool triggered;

  public enum TriggerType
  {
    BallStart,
    BallStop
  }

  void Awake()
  {
    if(OnProblem(ball == null))
    {
      return;
    }

    ballAudio = ball.GetComponentInChildren<AudioSource>();
    ballAnimation = ball.GetComponentInChildren<Animation>();    
    if(OnProblem(ballAudio == null || ballAnimation == null))
    {
      return;
    }

    animName = ballAnimation.clip.name;
    ballAnimation[animName].speed = 50f / 47f;

    ballAnimation.Stop();
    ballAudio.Stop();
  }

  bool OnProblem(bool condition)
  {
    if(condition)
    {
      // Destroy takes effect after this frame, so callers must return when this gives true.
      Destroy(this);
      Debug.Log("Problems with ball.");
      return true;
    }
    return false;
  }

  void OnTriggerEnter(Collider other)
  {
    if (enabled == false || triggered == true)
    {
      return;
    }

    if (other.tag == "Player")
    {
      switch (triggerType)
      {
        case TriggerType.BallStart:
          // Invoke finds the method by its string name, so renaming BallStart or BallStop breaks
          // the call without a compile error.
          Invoke("BallStart", delay);
          break;
        case TriggerType.BallStop:
          Invoke("BallStop", delay);
          break;
      }
      triggered = true;
    }
  }

  private void BallStart()
  {
    ballAnimation.Play();
    StartCoroutine(EnableSound());
  }

  private void BallStop()
  {
    ballAudio.Stop();
    StartCoroutine(StopAnimation());
  }

  IEnumerator EnableSound()
  {
    if (soundOffset != 0)
    {
      yield return new WaitForSeconds(soundOffset);
    }
    ballAudio.Play();
  }

  IEnumerator StopAnimation()
  {
    while (true)
    {
      // normalizedTime counts whole loops, so 3.97 gives t = 0.97 and ends the wait.
      float t = ballAnimation[animName].normalizedTime % 1f;
      if (t >= 0.95f)
      {
        break;
      }
      yield return null;
    }
    ballAnimation.Stop();
  }
}
