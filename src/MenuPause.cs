/*
 * Pause menu. Opening it blurs the view, refreshes the sliders from PlayerPrefs, freezes time and
 * blocks player movement. Closing it undoes these, saves the sliders and reapplies input
 * sensitivity.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;


public class MenuPause : MonoBehaviour
{
	public GameObject MenuPauseObject;
	public GameObject ButtonPause;
	public Slider SliderSensitive;
	public Slider SliderSoundFX;
	public Slider SliderMusic;
	public BlurOptimized _BlurOptimized;
	void Start ()
	{
	
		SliderSensitive.value = PlayerPrefs.GetFloat ("Sensitive");
		SliderSoundFX.value = PlayerPrefs.GetFloat ("SoundFX");
		SliderMusic.value = PlayerPrefs.GetFloat ("Music");

	}

	/// <summary>
	/// nm 0 opens the pause menu and nm 1 closes it. Any other value hides both the menu and the
	/// pause button and changes nothing else.
	/// </summary>
	public void OnPause (int nm)
	{
		MenuPauseObject.SetActive (nm == 0);
		ButtonPause.SetActive (nm == 1);
		if (nm == 0) {
			_BlurOptimized.enabled = true;

			SliderSensitive.value = PlayerPrefs.GetFloat ("Sensitive");
			SliderSoundFX.value = PlayerPrefs.GetFloat ("SoundFX");
			SliderMusic.value = PlayerPrefs.GetFloat ("Music");

		
			Time.timeScale = 0f;
			PlayerInput.ForbidMoves (true);
			
		}
		if (nm == 1) {
			
			Time.timeScale =1f;
			_BlurOptimized.enabled = false;
			
			PlayerPrefs.SetFloat ("Sensitive", SliderSensitive.value);
			PlayerPrefs.SetFloat ("SoundFX", SliderSoundFX.value);
			PlayerPrefs.SetFloat ("Music", SliderMusic.value);
			
			PlayerInput.SetupSensitivity ();
			PlayerInput.ForbidMoves (false);
		}
		
	}



	/// <summary>
	/// Restores the normal time scale and saves the sliders, so a scene left from pause doesn't
	/// start frozen.
	/// </summary>
	public void OnMenu ()
	{
		Time.timeScale = 1f;
		PlayerPrefs.SetFloat ("Sensitive", SliderSensitive.value);
		PlayerPrefs.SetFloat ("SoundFX", SliderSoundFX.value);
		PlayerPrefs.SetFloat ("Music", SliderMusic.value);
	}
}
