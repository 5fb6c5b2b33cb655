/*
 * Casts a ray forward from this object every physics step. The first time it hits an object tagged
 * "Total", it plays a scrape sound, starts that object's "AttackB" animation, and slides the
 * object away for two seconds before destroying it. The removed flag limits this to one object.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class RayHit : MonoBehaviour
{
  public RaycastHit hit;
  public AudioSource _AudioSource;
  public AudioClip ClipNote1;
  public AudioClip ClipBackTrigger;
  public AudioClip ClipScreap;
  public GameObject LightObject;
  public GameObject ObjectNewTrigger;
  public Animation AnimationWhite;

  public AnimationClip clipLight;
  public AnimationClip clipAnimationWhite;
  public float distance;
  private float deltaMove = 4;

  bool note1Played;


  private bool removed;
  // Use this for initialization
  void Start()
  {
    _AudioSource = GetComponent<AudioSource>();
  }

  void FixedUpdate()
  {
    Debug.DrawRay(transform.position, transform.forward * distance, Color.red);
    if(Physics.Raycast(transform.position, transform.forward, out hit, distance))
    {
      if(hit.collider &&  !removed && hit.collider.gameObject.tag == "Total")
      {
        var animation = hit.transform.GetComponent<Animation>();
        _AudioSource.clip = ClipScreap;
        _AudioSource.Play();
        animation.Play("AttackB");
        StartCoroutine(MakeDisappear(hit.transform, 2));
        removed = true;
      }
    }
  }

  IEnumerator MakeDisappear(Transform obj, float time)
  {
    float startTime = Time.time;
    while(Time.time - startTime <= time)
    {
      var randomOffset = Vector3.zero;
      // The integer Range excludes 4, so on about one frame in four a sideways jitter of up to 4
      // units in either direction is added.
      if (Random.Range(0, 4) == 1)
      {
        randomOffset = obj.right *  (Random.value - 0.5f) * 8;
      }
      obj.Translate((-obj.forward + randomOffset) * deltaMove * Time.deltaTime);
      yield return null;
    }
    Destroy(obj.gameObject);
  }

  void NoteEvent()
  {
    _AudioSource.clip = ClipNote1;
    // Plays ClipNote1 as a one-shot at five times the source volume.
    _AudioSource.PlayOneShot(_AudioSource.clip, _AudioSource.volume * 5);
  }

} // class RayHit
