using UnityEngine;
using System.Collections;

/// <summary>
/// Camcorder overlay: a battery indicator that the level steps down, and glitches over the picture
/// for a while. Each array holds one overlay per enum value, in the enum's order.
/// </summary>
public class CameraManager : MonoBehaviour
{
	public enum BatteryStatus
	{
		Full,
		Half,
		Low,
		Empty
	}

	public enum GlitchesStrength
	{
		Weak,
		Medium,
		Strong
	}

	public GameObject[] batteryOverlays;
	public GameObject[] glitchOverlays;

	public void SetBatteryStatus (BatteryStatus status)
	{
		for (int i = 0; i < batteryOverlays.Length; i++)
			batteryOverlays [i].SetActive (i == (int)status);
	}

	public void EnableGlitches (GlitchesStrength strength, float time)
	{
		GameObject overlay = glitchOverlays [(int)strength];
		overlay.SetActive (true);
		StartCoroutine (HideGlitches (overlay, time));
	}

	IEnumerator HideGlitches (GameObject overlay, float time)
	{
		yield return new WaitForSeconds (time);
		overlay.SetActive (false);
	}
}
