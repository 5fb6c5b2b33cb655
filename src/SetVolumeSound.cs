/*
 * Keeps this object's AudioSource volume in line with a PlayerPrefs setting chosen by the flags,
 * rereading it every frame and publishing the FX and music levels in static fields; with Realtime
 * set, the slider value overrides the saved one.
 */
using UnityEngine;

using UnityEngine.UI;

public class SetVolumeSound : MonoBehaviour
{  public bool Sensitive;  public bool SoundFX;  public bool Music;  public float Value;

  public AudioSource _AudioSource;
  public bool Realtime;
  public Slider _Slider;
  public static float commonFXVolume;
  public static float commonMusicVolume;

  void Start()
  {    
    
    if (Sensitive)  {    Value = PlayerPrefs.GetFloat("Sensitive");    }
    if (SoundFX)    {    Value = PlayerPrefs.GetFloat("SoundFX");    }
    // If several flags are set, the last matching key wins.
    if (Music)      {    Value = PlayerPrefs.GetFloat("Music");    }    _AudioSource = GetComponent<AudioSource>();    _AudioSource.volume = Value;
  }

  void LateUpdate()
  {
    if (Sensitive)
    {
      Value = PlayerPrefs.GetFloat("Sensitive");
    }

    if (SoundFX)
    {
      Value = PlayerPrefs.GetFloat("SoundFX");
      commonFXVolume = Value;
    }

    if (Music)
    {
      Value = PlayerPrefs.GetFloat("Music");
      commonMusicVolume = Value;
    }

    _AudioSource.volume = Value;

    if(Realtime)
    {
      _AudioSource.volume = _Slider.value;
    }
  }
}
