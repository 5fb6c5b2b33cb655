/*
 * Main menu that keeps three settings sliders in step with PlayerPrefs and swaps the settings and
 * credits panels with the main menu. Starting the game shows a loading panel and loads the Prolog
 * scene asynchronously with a progress bar. Meanwhile it spawns a prefab every 0.2 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
	public Image ImageLoad;
	public GameObject PrefabLadon;
	public GameObject LoadObject;
	public GameObject MenuObject;
	public GameObject SettingParent;
	public GameObject CreditsObject;
	[Space(10)]
	public Slider SliderSensitive;
	public Slider SliderSoundFX;
	public Slider SliderMusic;

	private int pRounded;
	// Use this for initialization
	void Start ()
	{
		// On the first run, a stored 0 is replaced with the slider's scene value; 0 is also what
		// an unset key returns. Later runs load the stored values into the sliders.
		if (PlayerPrefs.GetInt ("FirstGame") == 0) {
			
			if (PlayerPrefs.GetFloat ("Sensitive") == 0f) PlayerPrefs.SetFloat ("Sensitive", SliderSensitive.value);
			if (PlayerPrefs.GetFloat ("SoundFX") == 0f) PlayerPrefs.SetFloat ("SoundFX", SliderSoundFX.value);
			if (PlayerPrefs.GetFloat ("Music") == 0f) PlayerPrefs.SetFloat ("Music", SliderMusic.value);
			
			PlayerPrefs.SetInt ("FirstGame", 1);
			
		} else {
			
			SliderSensitive.value = PlayerPrefs.GetFloat ("Sensitive");
			SliderSoundFX.value = PlayerPrefs.GetFloat ("SoundFX");
			SliderMusic.value = PlayerPrefs.GetFloat ("Music");
			
		}
	}

	private float tm;
	private float mode;
	// Update is called once per frame
	void Update ()
	{
		// mode stays 0 until OnStartGame sets it to 1.
		if (mode == 1f) {
			
			tm += Time.deltaTime;
			
			if (tm >= 0.2f) {
				Instantiate (PrefabLadon, Vector3.zero, PrefabLadon.transform.rotation);
				tm = 0;
			}
			
			
		}
		
		
	}

	IEnumerator launchLevel ()
	{
		AsyncOperation async = SceneManager.LoadSceneAsync ("Prolog", LoadSceneMode.Single);
		
		while (!async.isDone) {
			pRounded = Mathf.RoundToInt (async.progress * 100);
			// Progress 0.5 gives pRounded 50 and a width of 601.
			ImageLoad.rectTransform.sizeDelta = new Vector2 (12.02f * pRounded, ImageLoad.rectTransform.sizeDelta.y);
			yield return true;
		}
	}

	/// <summary>
	/// nm 0 opens settings and reloads the sliders from PlayerPrefs, discarding unsaved changes. nm
	/// 1 returns to the menu and saves the slider values.
	/// </summary>
	public void OnSetting (int nm)
	{
		SettingParent.SetActive (nm == 0);
		MenuObject.SetActive (nm == 1);
		if (nm == 1) {
			PlayerPrefs.SetFloat ("Sensitive", SliderSensitive.value);
			PlayerPrefs.SetFloat ("SoundFX", SliderSoundFX.value);
			PlayerPrefs.SetFloat ("Music", SliderMusic.value);
			
			
		} else {
			SliderSensitive.value = PlayerPrefs.GetFloat ("Sensitive");
			SliderSoundFX.value = PlayerPrefs.GetFloat ("SoundFX");
			SliderMusic.value = PlayerPrefs.GetFloat ("Music");
		}
		
	}

	public void OnStartGame ()
	{
		LoadObject.SetActive (true);
		
		mode = 1f;
		
		// Started by name, which finds the private launchLevel coroutine.
		StartCoroutine ("launchLevel");
	}
	
	public void OnCredits ()
	{
		// The panel's back button calls this too, so each press swaps the panel and the menu.
		bool show = !CreditsObject.activeSelf;
		CreditsObject.SetActive (show);
		MenuObject.SetActive (!show);
	}
}
