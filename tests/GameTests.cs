/*
 * Plays the game's scenes through Program.Run command lines and checks the results through scene
 * objects, PlayerPrefs, Time and the text the engine prints. Begin resets time scale, prefs and
 * input, points Console at a StringWriter and then loads a scene, so each test calls it first, and
 * calling it again mid-test starts over with cleared output. Said and Count read that captured
 * text, Find looks objects up by name with inactive ones included, and Enter puts the player on a
 * trigger and runs one short wait. Tests run one at a time because Console, PlayerPrefs and the
 * engine's state are shared statics.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test loads the host's own scenes and drives them with the host's commands, as a player would.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Holds only what was printed since the last Begin, so Said and Count cannot see text from an
	/// earlier scene or test.
	/// </summary>
	readonly StringWriter output = new StringWriter ();

	/// <summary>A fresh scene with cleared prefs; the level starts with the prefs that the menu saves.</summary>
	void Begin (string scene)
	{
		Time.timeScale = 1f;
		PlayerPrefs.DeleteAll ();
		// Only Prolog gets preset values; the Menu tests need empty prefs so that the first run
		// saves the slider defaults (0.5 and 0.6 in the first test).
		if (scene == "Prolog") {
			PlayerPrefs.SetFloat ("Sensitive", 1f);
			PlayerPrefs.SetFloat ("SoundFX", 0.8f);
			PlayerPrefs.SetFloat ("Music", 0.6f);
		}
		// Runs before the output is cleared, so anything it prints is dropped, and a key, mouse
		// motion or touch left by an earlier test does not carry into the new scene.
		Run ("key W up", "mouse 0 0", "touch none");
		Application.isMobilePlatform = false;
		output.GetStringBuilder ().Clear ();
		Console.SetOut (output);
		Scenes.Register ();
		SceneManager.LoadScene (scene);
	}

	static void Run (params string[] lines)
	{
		foreach (string line in lines)
			Program.Run (line);
	}

	/// <summary>
	/// Inactive objects are searched too, so hidden panels such as Settings can be checked; First
	/// throws if no object has the name, and with repeated names the first one found wins.
	/// </summary>
	static GameObject Find (string name) => UnityEngine.Object.FindObjectsOfType<Transform> (true).First (t => t.name == name).gameObject;
	static T Find<T> (string name) => Find (name).GetComponent<T> ();
	static Transform Player => Find ("Player").transform;
	bool Said (string text) => output.ToString ().Contains (text);
	/// <summary>
	/// Matches whole trimmed lines, so a line printed twice counts 2; the fire-once tests need
	/// this, because Said only checks for any substring.
	/// </summary>
	int Count (string line) => output.ToString ().Split ('\n').Count (l => l.Trim () == line);

	/// <summary>Puts the player into the trigger box for one frame.</summary>
	static void Enter (string trigger)
	{
		Player.position = Find (trigger).transform.position;
		Run ("wait 0.0167");
	}

	/// <summary>
	/// Compares direction vectors, so any camera turn away from the player's facing beyond a length
	/// of 0.001 counts, and a still camera must face exactly where the player faces.
	/// </summary>
	static bool Shaking () => Vector3.Distance (Find ("Camera").transform.forward, Player.forward) > 1e-3f;

	/// <summary>
	/// Reloads with SceneManager.LoadScene rather than Begin, because Begin would delete the 0.3
	/// that was just saved.
	/// </summary>
	[Fact]
	public void MenuFirstRunSavesSliderDefaultsAndLaterRunsRestoreSavedValues ()
	{
		Begin ("Menu");
		Run ("wait 0.1");
		Assert.Equal (0.5f, PlayerPrefs.GetFloat ("Sensitive"));
		Assert.Equal (0.6f, PlayerPrefs.GetFloat ("Music"));
		PlayerPrefs.SetFloat ("Music", 0.3f);
		SceneManager.LoadScene ("Menu");
		Run ("wait 0.1");
		Assert.Equal (0.3f, Find<Slider> ("MusicSlider").value);
	}

	/// <summary>
	/// As the asserts show, 0 opens the settings and 1 returns: reopening after sliding to 0.1
	/// shows the saved 0.6 again, while returning after sliding to 0.2 writes 0.2.
	/// </summary>
	[Fact]
	public void SettingsDropUnsavedMovesOnOpeningAndSaveOnReturn ()
	{
		Begin ("Menu");
		Run ("wait 0.1", "click Menu.OnSetting 0");
		Assert.True (Find ("Settings").activeSelf);
		Assert.False (Find ("MainMenu").activeSelf);
		Run ("slide Menu.SliderMusic 0.1", "click Menu.OnSetting 0");
		Assert.Equal (0.6f, Find<Slider> ("MusicSlider").value);
		Run ("slide Menu.SliderMusic 0.2", "click Menu.OnSetting 1");
		Assert.Equal (0.2f, PlayerPrefs.GetFloat ("Music"));
		Assert.True (Find ("MainMenu").activeSelf);
		Assert.False (Find ("Settings").activeSelf);
	}

	[Fact]
	public void CreditsSwapWithTheMenu ()
	{
		Begin ("Menu");
		Run ("click Menu.OnCredits");
		Assert.True (Find ("Credits").activeSelf);
		Assert.False (Find ("MainMenu").activeSelf);
		Run ("click Menu.OnCredits");
		Assert.False (Find ("Credits").activeSelf);
		Assert.True (Find ("MainMenu").activeSelf);
	}

	/// <summary>
	/// The times bound the sequence: the panel and the imprints are up by 0.5 s, the alpha falls
	/// and the bar widens between 0.5 and 0.6 s, and Prolog has loaded by 1.2 s.
	/// </summary>
	[Fact]
	public void StartGameShowsFadingImprintsAndAWideningBarThenLoadsTheLevel ()
	{
		Begin ("Menu");
		Run ("wait 0.1", "click Menu.OnStartGame", "wait 0.5");
		Assert.True (Find ("LoadingPanel").activeSelf);
		HandImprint imprint = UnityEngine.Object.FindObjectsOfType<HandImprint> (false).First ();
		Assert.Same (Find ("Canvas").transform, imprint.transform.parent);
		float alpha = imprint.GetComponent<Image> ().color.a;
		Run ("wait 0.1");
		Assert.True (imprint.GetComponent<Image> ().color.a < alpha);
		Assert.True (Find<Image> ("LoadingBar").rectTransform.sizeDelta.x > 0f);
		Run ("wait 0.6");
		Assert.True (Said ("scene Prolog loaded"));
	}

	[Fact]
	public void OpenLinkOpensTheUrl ()
	{
		Begin ("Menu");
		Run ("click OpenInternetLink.OpenLink https://example.org");
		Assert.True (Said ("url opened https://example.org"));
	}

	/// <summary>
	/// The second half needs an object named Music in the Menu scene; Begin has cleared the prefs,
	/// so the 0.25 can only come from the slider.
	/// </summary>
	[Fact]
	public void VolumeFollowsSavedPrefsAndTheSliderInRealtime ()
	{
		Begin ("Prolog");
		Run ("wait 0.1");
		Assert.Equal (0.6f, Find<AudioSource> ("Music").volume);
		Assert.Equal (0.8f, Find<AudioSource> ("FX").volume);
		Begin ("Menu");
		Run ("wait 0.1", "slide Menu.SliderMusic 0.25", "wait 0.05");
		Assert.Equal (0.25f, Find<AudioSource> ("Music").volume);
	}

	/// <summary>
	/// Sets the sensitivity after Begin, so it replaces the preset 1; the player starts at yaw 180
	/// (the pause test holds it there), so a yaw above 181 shows that the input turned it.
	/// </summary>
	float Look (float sensitive, string input)
	{
		Begin ("Prolog");
		PlayerPrefs.SetFloat ("Sensitive", sensitive);
		Run (input, "wait 0.5");
		Assert.True (Player.rotation.eulerAngles.y > 181f);
		return Find<PlayerInput> ("Player")._mouseAbsolute.x;
	}

	/// <summary>
	/// Half the sensitivity must give half the accumulated x, to 3 decimals; the last call only
	/// checks that a moved touch at x 100 also turns the player.
	/// </summary>
	[Fact]
	public void LookTurnsThePlayerScaledBySensitivityWithMouseOrLeftTouch ()
	{
		float full = Look (1f, "mouse 0.1 0");
		Assert.Equal (full / 2f, Look (0.5f, "mouse 0.1 0"), 3);
		Look (1f, "touch 1 100 500 Moved 2 0");
	}

	/// <summary>
	/// With W held for 1.8 s the player ends between z -11 and -10 with x and y at 0; z is read one
	/// frame after release and must not change over the next 1.2 s. A stationary touch at x 1500
	/// walks instead, and it stops once the touch is gone.
	/// </summary>
	[Fact]
	public void WalkMovesForwardWithTheWalkTremorUntilLetGo ()
	{
		Begin ("Prolog");
		Run ("key W down", "wait 1.8");
		Vector3 p = Player.position;
		Assert.InRange (p.z, -11f, -10f);
		Assert.Equal (0f, p.x, 3);
		Assert.Equal (0f, p.y);
		Assert.True (Shaking ());
		Run ("key W up", "wait 0.0167");
		float z = Player.position.z;
		Run ("wait 1.2");
		Assert.Equal (z, Player.position.z);
		Assert.False (Shaking ());
		Begin ("Prolog");
		Run ("touch 2 1500 500 Stationary", "wait 0.5");
		Assert.True (Player.position.z < -2f);
		Run ("touch none", "wait 0.1");
		z = Player.position.z;
		Run ("wait 0.2");
		Assert.Equal (z, Player.position.z);
	}

	/// <summary>
	/// At timeScale 0, mouse input leaves yaw at exactly 180; the last part checks that leaving
	/// through OnMenu rather than resuming still restores timeScale 1 and saves the music slider.
	/// </summary>
	[Fact]
	public void PauseFreezesAndBlursThenResumesWithTheNewSensitivityAndMenuLeaves ()
	{
		Begin ("Prolog");
		Run ("wait 0.1", "click MenuPause.OnPause 0");
		Assert.Equal (0f, Time.timeScale);
		Assert.True (Find<BlurOptimized> ("Camera").enabled);
		Assert.True (Find ("PausePanel").activeSelf);
		Assert.False (Find ("PauseButton").activeSelf);
		Run ("mouse 1 0", "wait 0.2");
		Assert.Equal (180f, Player.rotation.eulerAngles.y, 3);
		Run ("mouse 0 0", "slide MenuPause.SliderSensitive 0.5", "click MenuPause.OnPause 1");
		Assert.Equal (1f, Time.timeScale);
		Assert.False (Find<BlurOptimized> ("Camera").enabled);
		Assert.Equal (0.5f, PlayerPrefs.GetFloat ("Sensitive"));
		// One frame of mouse 0.1 after five still ones: 0.1 * 8 * sensitivity 2 * 0.5, averaged over five.
		Run ("mouse 0.1 0", "wait 0.0167");
		Assert.Equal (0.16f, Find<PlayerInput> ("Player")._mouseAbsolute.x, 3);
		Run ("click MenuPause.OnPause 0", "slide MenuPause.SliderMusic 0.1", "click MenuPause.OnMenu");
		Assert.Equal (1f, Time.timeScale);
		Assert.Equal (0.1f, PlayerPrefs.GetFloat ("Music"));
		Run ("click PlayerController.OnMenu");
		Assert.True (Said ("scene Menu loaded"));
	}

	/// <summary>
	/// The first check comes 1.8 s after entering and the second 0.8 s after the second
	/// EnableTremor, so the shake must end by about 2.6 s after entering.
	/// </summary>
	[Fact]
	public void TremorTriggerShakesTheCameraForItsTime ()
	{
		Begin ("Prolog");
		Enter ("TremorTrigger");
		Run ("wait 1.8");
		Assert.True (Shaking ());
		// Enabling a shaking tremor again starts no second shake that outlasts the first.
		HandTremor.EnableTremor (HandTremor.TremorType.LightStress);
		Run ("wait 0.8");
		Assert.False (Shaking ());
	}

	/// <summary>
	/// The Whisper line is absent right after entering and printed exactly once by 0.6 s; pan is
	/// below -0.5 then and above 0.5 after 1.8 s more.
	/// </summary>
	[Fact]
	public void SoundTriggerPlaysItsClipAfterItsDelayPannedAlongItsCurve ()
	{
		Begin ("Prolog");
		Enter ("SoundTrigger");
		Assert.False (Said ("Whisper"));
		Run ("wait 0.6");
		Assert.Equal (1, Count ("sound Whisper played once on SoundTrigger, volume 1"));
		Assert.True (Find<AudioSource> ("SoundTrigger").panStereo < -0.5f);
		Run ("wait 1.8");
		Assert.True (Find<AudioSource> ("SoundTrigger").panStereo > 0.5f);
	}

	/// <summary>
	/// Together the two waits place the flash delay between 0.2 and 0.4 s after entering.
	/// </summary>
	[Fact]
	public void FlashTriggerPlaysTheWhiteFlashAfterItsDelay ()
	{
		Begin ("Prolog");
		Enter ("FlashTrigger");
		Run ("wait 0.2");
		Assert.False (Find<Animation> ("WhiteFlash").isPlaying);
		Run ("wait 0.2");
		Assert.True (Find<Animation> ("WhiteFlash").isPlaying);
	}

	[Fact]
	public void TotalTriggerPlaysItsClipAndSound ()
	{
		Begin ("Prolog");
		Enter ("TotalTrigger");
		Assert.True (Find<Animation> ("Door") ["DoorSlam"] != null && Find<Animation> ("Door").isPlaying);
		Assert.Equal ("Slam", Find<AudioSource> ("Door").clip.name);
		Assert.True (Find<AudioSource> ("Door").isPlaying);
	}

	/// <summary>
	/// The sound starts between 0.3 and 0.6 s after entering and stops at once on the stop trigger,
	/// while the roll runs on until its loop ends. last is set before the loop so that it holds a
	/// value even when the roll has already stopped; 120 steps of 0.0167 s give about 2 s for it to
	/// finish.
	/// </summary>
	[Fact]
	public void BallRollsWithItsSoundAfterTheOffsetAndStopsNearTheEndOfALoop ()
	{
		Begin ("Prolog");
		Animation roll = Find<Animation> ("Ball");
		AudioSource sound = Find<AudioSource> ("Ball");
		Enter ("BallStartTrigger");
		Assert.True (roll.isPlaying);
		Run ("wait 0.3");
		Assert.False (sound.isPlaying);
		Run ("wait 0.3");
		Assert.True (sound.isPlaying);
		// The % 1 keeps only the fraction of the current cycle, so 0.95 or more means the roll
		// stopped near the end of a loop rather than partway through.
		float last = roll ["Roll"].normalizedTime % 1f;
		Enter ("BallStopTrigger");
		Assert.False (sound.isPlaying);
		for (int i = 0; roll.isPlaying && i < 120; i++) {
			last = roll ["Roll"].normalizedTime % 1f;
			Run ("wait 0.0167");
		}
		Assert.False (roll.isPlaying);
		Assert.True (last >= 0.95f);
	}

	[Fact]
	public void GlitchTriggerShowsItsStrengthsOverlayForItsTime ()
	{
		Begin ("Prolog");
		Enter ("GlitchTrigger");
		Assert.True (Find ("GlitchMedium").activeSelf);
		Assert.False (Find ("GlitchStrong").activeSelf);
		Run ("wait 1.1");
		Assert.False (Find ("GlitchMedium").activeSelf);
	}

	[Fact]
	public void BatteryTriggerShowsItsStatusAfterItsDelay ()
	{
		Begin ("Prolog");
		Enter ("BatteryTrigger");
		Assert.True (Find ("BatteryFull").activeSelf);
		Run ("wait 0.6");
		Assert.True (Find ("BatteryLow").activeSelf);
		Assert.False (Find ("BatteryFull").activeSelf);
	}

	/// <summary>
	/// Checks the cry first, then the scare: the volume rises as the player nears, the kid turns
	/// only after the last trigger, the flash plays by 0.7 s, the kid is hidden with the player
	/// held in place, and then the player walks on.
	/// </summary>
	[Fact]
	public void KidCriesLouderNearerThenScaresAtTheLastTriggerAndHoldsThePlayer ()
	{
		Begin ("Prolog");
		Run ("wait 0.1");
		Enter ("KidTrigger");
		AudioSource crying = Find<AudioSource> ("KidTrigger");
		Assert.True (crying.isPlaying && Find<Animation> ("Kid").isPlaying);
		float far = crying.volume;
		Player.position = new Vector3 (0f, 0f, -72f);
		Run ("wait 0.0167");
		Assert.True (crying.volume > far);
		// Before the last trigger the kid must keep its starting rotation, even though the player
		// has moved.
		Assert.Equal (Quaternion.identity, Find ("Kid").transform.rotation);
		Enter ("KidLastTrigger");
		Assert.False (crying.isPlaying);
		Assert.False (Find<SkinnedMeshRenderer> ("KidArmed").enabled);
		Assert.True (Find<SkinnedMeshRenderer> ("KidShaped").enabled);
		Run ("wait 0.4");
		Transform kid = Find ("Kid").transform;
		// The y difference is dropped, so only the kid's facing on the ground plane is compared.
		Vector3 toPlayer = new Vector3 (Player.position.x - kid.position.x, 0f, Player.position.z - kid.position.z).normalized;
		Assert.True (Vector3.Distance (toPlayer, kid.forward) < 0.01f);
		Assert.True (Find<SkinnedMeshRenderer> ("KidShaped").GetBlendShapeWeight (1) > 50f);
		Run ("wait 0.3");
		Assert.True (Find<Animation> ("WhiteFlash").isPlaying);
		float z = Player.position.z;
		// W is held, yet z must not change while the kid is gone; 0.6 s later the player has moved
		// toward negative z.
		Run ("key W down", "wait 0.9");
		Assert.False (Find ("Kid").activeSelf);
		Assert.Equal (z, Player.position.z);
		Run ("wait 0.6");
		Assert.True (Player.position.z < z);
		Player.position = new Vector3 (0f, 0f, -70f);
		// The player has walked on since the scare, so entering again must not play the flash a
		// second time: the Flash line is printed once in all.
		Enter ("KidLastTrigger");
		Run ("wait 1");
		Assert.Equal (1, Count ("animation Flash played on WhiteFlash"));
	}

	/// <summary>Shows the monster, turns the player up to its head, vibrates, holds the player, then gives control back.</summary>
	void Attack (string name, float delay, float hold)
	{
		Run ("key W down");
		Enter (name + "Trigger");
		float z = Player.position.z;
		// W is held from before the trigger, so an unchanged z shows the hold. For MonsterFirst
		// (delay 0, hold 1.5) the checks come at 1.0 s and 1.6 s after entering; for MonsterLast
		// (0.5, 2) they come at 1.5 s and 2.6 s.
		Run ("wait " + (delay + 1f));
		Assert.True (Find (name).activeSelf);
		Assert.True (Player.forward.y > 0.1f);
		Assert.True (Said ("vibration"));
		Assert.Equal (z, Player.position.z);
		Run ("wait " + (hold - 0.9f));
		Assert.False (Find (name).activeSelf);
		Assert.True (Player.position.z < z);
		// Once the turn has run out, look input takes over from where the player looks, not from the floor.
		Run ("key W up", "wait 0.6");
		Assert.True (Player.forward.y > 0.1f);
		float yaw = Player.rotation.eulerAngles.y;
		Run ("mouse 0.1 0", "wait 0.3");
		Assert.True (Player.rotation.eulerAngles.y > yaw + 1f);
	}

	/// <summary>
	/// Each attack gets a fresh scene from Begin; only MonsterLast stops the music.
	/// </summary>
	[Fact]
	public void MonsterAttacksHoldTurnAndVibrateAndTheLastStopsTheMusic ()
	{
		Begin ("Prolog");
		Attack ("MonsterFirst", 0f, 1.5f);
		Assert.True (Find<AudioSource> ("Music").isPlaying);
		Begin ("Prolog");
		Attack ("MonsterLast", 0.5f, 2f);
		Assert.False (Find<AudioSource> ("Music").isPlaying);
	}

	/// <summary>
	/// The Note line comes within the first 1.1 s of the scene. At z -95 the player faces the
	/// Ghost, which screams, slides back more than 1 in z within 1 s, and is then destroyed, which
	/// the stub's == reports as equal to null.
	/// </summary>
	[Fact]
	public void LookingAtTheTotalObjectScreamsAndItSlidesAwayAndTheStartEventPlaysTheNote ()
	{
		Begin ("Prolog");
		Run ("wait 1.1");
		Assert.Equal (1, Count ("sound Note played once on Camera, volume 5"));
		GameObject ghost = Find ("Ghost");
		float z = ghost.transform.position.z;
		Player.position = new Vector3 (0f, 0f, -95f);
		Run ("wait 0.1");
		Assert.True (Said ("sound Scream played on Camera"));
		Assert.True (ghost.GetComponent<Animation> ().isPlaying);
		Run ("wait 1");
		Assert.True (ghost.transform.position.z < z - 1f);
		Run ("wait 1.1");
		Assert.True (ghost == null);
	}

	/// <summary>
	/// The fade plays by 1.1 s, and Loading must not load before 2.1 s but must load by then; the
	/// bar widens by 2.6 s and Menu loads by 3.3 s. Skip is then checked from a Loading scene
	/// started on its own.
	/// </summary>
	[Fact]
	public void EndOfLevelPlaysTheFinalAnimationThenLoadingLeadsToTheMenuOrSkips ()
	{
		Begin ("Prolog");
		Enter ("EndTrigger");
		Run ("wait 1.1");
		Assert.True (Find<Animation> ("FinalFade").isPlaying);
		Assert.False (Said ("scene Loading loaded"));
		Run ("wait 1");
		Assert.True (Said ("scene Loading loaded"));
		Run ("wait 0.5");
		Assert.True (Find<Image> ("LoadingBar").rectTransform.sizeDelta.x > 0f);
		Run ("wait 0.7");
		Assert.True (Said ("scene Menu loaded"));
		Begin ("Loading");
		Run ("click Skip.OnSkip");
		Assert.True (Said ("scene Menu loaded"));
	}

	[Fact]
	public void TouchSlotsIgnoreASecondFingerOnAHeldHalfAndFreeOnEnd ()
	{
		Begin ("Prolog");
		PlayerInput input = Find<PlayerInput> ("Player");
		// Finger 2 comes first in the list once finger 1 holds the left half.
		Run ("touch 1 100 500 Moved 2 0", "wait 0.1", "touch 2 200 500 Moved -20 0", "touch 1 100 500 Moved 2 0", "wait 0.2");
		// A positive x after finger 2's -20 moves shows that finger 2 was ignored while finger 1
		// held its slot; x falling once finger 1 has ended is taken as the slot being freed.
		Assert.True (input._mouseAbsolute.x > 0f);
		Run ("touch 1 100 500 Ended", "wait 0.1");
		float x = input._mouseAbsolute.x;
		Run ("wait 0.1");
		Assert.True (input._mouseAbsolute.x < x);
	}

	/// <summary>
	/// A motion of 20 in each frame would soon pass both limits, so the ranges are checked after
	/// every frame, not only at the end.
	/// </summary>
	[Fact]
	public void LookAnglesWrapAndPitchIsClamped ()
	{
		Begin ("Prolog");
		PlayerInput input = Find<PlayerInput> ("Player");
		Run ("mouse 20 20");
		for (int i = 0; i < 30; i++) {
			Run ("wait 0.0167");
			Assert.InRange (input._mouseAbsolute.x, -360f, 360f);
			Assert.InRange (input._mouseAbsolute.y, -90f, 90f);
		}
	}

	/// <summary>
	/// The player starts at z 0 and must stay there while walking is prohibited; W stays held, so
	/// after DisableProhibitWalk no second key press is needed for it to walk.
	/// </summary>
	[Fact]
	public void WalkingIsRefusedWhileProhibited ()
	{
		Begin ("Prolog");
		PlayerController controller = Find<PlayerController> ("Player");
		controller.ProhibitWalk ();
		Run ("key W down", "wait 0.5");
		Assert.Equal (0f, Player.position.z);
		controller.DisableProhibitWalk ();
		Run ("wait 0.5");
		Assert.True (Player.position.z < -2f);
	}

	/// <summary>
	/// The 5 are the Prolog camera's own tremors, which must survive when the stray one removes
	/// itself.
	/// </summary>
	[Fact]
	public void ATremorOnAnotherObjectRemovesItself ()
	{
		Begin ("Prolog");
		Engine.Scene ("PrologWithStrayTremor", () => {
			Scenes.Prolog ();
			new GameObject ("Stray", typeof(HandTremor));
		});
		SceneManager.LoadScene ("PrologWithStrayTremor");
		Run ("wait 0.0167");
		Assert.Empty (Find ("Stray").GetComponents<HandTremor> ());
		Assert.Equal (5, Find ("Camera").GetComponents<HandTremor> ().Length);
		Assert.True (Said ("All tremor objects must have one gameObject!"));
	}

	/// <summary>
	/// Each script on Stray lacks what it needs, and every MonoBehaviour must be gone within 0.05
	/// s; the ball script's log line is checked as well.
	/// </summary>
	[Fact]
	public void ScriptsWithoutWhatTheyNeedRemoveThemselves ()
	{
		Begin ("Prolog");
		var stray = new GameObject ("Stray", typeof(BoxCollider), typeof(AudioSource), typeof(KidBehaviour), typeof(TriggerBall), typeof(TriggerCameraBattery));
		Run ("wait 0.05");
		Assert.Empty (stray.GetComponents<MonoBehaviour> ());
		Assert.True (Said ("log: Problems with ball."));
	}

	static readonly string[] triggers = { "TremorTrigger", "SoundTrigger", "FlashTrigger", "TotalTrigger", "BallStartTrigger", "BallStopTrigger",
		"GlitchTrigger", "BatteryTrigger", "KidTrigger", "KidLastTrigger", "MonsterFirstTrigger", "MonsterLastTrigger", "EndTrigger" };

	/// <summary>
	/// The first 1.1 s lets the opening Note print before the snapshot. Move on a second
	/// CharacterController sends OnTriggerEnter with the crate, and unchanged output over 3 s shows
	/// that no trigger reacted; the second half disables the scripts and enters as the player,
	/// KidTrigger aside.
	/// </summary>
	[Fact]
	public void TriggersIgnoreOthersThanThePlayerAndDisabledOnes ()
	{
		Begin ("Prolog");
		Run ("wait 1.1");
		var crate = new GameObject ("Crate", typeof(CharacterController)).GetComponent<CharacterController> ();
		string before = output.ToString ();
		foreach (string trigger in triggers) {
			crate.transform.position = Find (trigger).transform.position;
			crate.Move (Vector3.zero);
		}
		Run ("wait 1");
		Assert.False (Shaking ());
		Run ("wait 2");
		Assert.Equal (before, output.ToString ());
		foreach (string trigger in triggers.Where (t => t != "KidTrigger"))
			foreach (MonoBehaviour script in Find (trigger).GetComponents<MonoBehaviour> ())
				script.enabled = false;
		before = output.ToString ();
		foreach (string trigger in triggers.Where (t => t != "KidTrigger"))
			Enter (trigger);
		Run ("wait 1");
		Assert.False (Shaking ());
		Run ("wait 2");
		Assert.Equal (before, output.ToString ());
	}

	/// <summary>
	/// The player goes back to the origin for 0.1 s so that the controller sees it outside the box
	/// and a later Enter counts as a new entry; the 2 s wait lets delayed effects print. The lines
	/// below follow the trigger order.
	/// </summary>
	[Fact]
	public void TriggersWithAFlagFireOnlyOnce ()
	{
		Begin ("Prolog");
		foreach (string trigger in new[] { "SoundTrigger", "FlashTrigger", "TotalTrigger", "BallStartTrigger", "GlitchTrigger", "MonsterFirstTrigger" }) {
			Enter (trigger);
			Player.position = Vector3.zero;
			Run ("wait 0.1");
			Enter (trigger);
			Run ("wait 2");
		}
		foreach (string line in new[] { "sound Whisper played once on SoundTrigger, volume 1", "animation Flash played on WhiteFlash",
			"animation DoorSlam played on Door", "animation Roll played on Ball", "shown GlitchMedium", "shown MonsterFirst" })
			Assert.Equal (1, Count (line));
	}
}
