/*
 * Builds every scene's objects in code and registers the Menu, Prolog and Loading builders with
 * Engine under the names scripts load. Register must run before any load, since it makes the
 * HandImprint prefab that Menu and Loading hand to their scripts. Each builder creates GameObjects
 * with components by type and wires their public fields together, leaning on small helpers for
 * children, sliders, clips, trigger boxes and animated objects. Engine.Load runs a builder with
 * Awake held back until it returns, so fields set after a component is added are in place when
 * Awake runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Builds the game's three scenes in code, as the editor would have laid them out. Sounds and
/// animations are placeholders with a name and a length.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The one prefab, made in Register and shared by the Menu and Loading scenes.
	/// </summary>
	static GameObject handImprint;

	public static void Register ()
	{
		handImprint = Engine.Prefab ("HandImprint", typeof(RectTransform), typeof(Image), typeof(HandImprint));
		handImprint.GetComponent<HandImprint> ()._Image = handImprint.GetComponent<Image> ();
		Engine.Scene ("Menu", Menu);
		Engine.Scene ("Prolog", Prolog);
		Engine.Scene ("Loading", Loading);
	}

	static void Menu ()
	{
		GameObject canvas = Canvas ();
		Menu menu = Child ("Menu", canvas, typeof(Menu)).GetComponent<Menu> ();
		menu.PrefabLadon = handImprint;
		menu.MenuObject = Child ("MainMenu", canvas);
		menu.SettingParent = Child ("Settings", canvas);
		menu.CreditsObject = Child ("Credits", canvas);
		menu.LoadObject = Child ("LoadingPanel", canvas);
		menu.ImageLoad = LoadingBar (menu.LoadObject);
		menu.SliderSensitive = Slider ("SensitiveSlider", menu.SettingParent, 0.5f);
		menu.SliderSoundFX = Slider ("SoundFXSlider", menu.SettingParent, 0.8f);
		menu.SliderMusic = Slider ("MusicSlider", menu.SettingParent, 0.6f);
		// Settings, Credits and the loading panel start hidden, leaving MainMenu as the visible
		// panel.
		menu.SettingParent.SetActive (false);
		menu.CreditsObject.SetActive (false);
		menu.LoadObject.SetActive (false);
		Child ("LinkButton", menu.MenuObject, typeof(OpenInternetLink));
		// Music is a root object, not under the canvas, with a looping 120 s clip; its volume
		// script follows the menu's music slider.
		SetVolumeSound music = Sound ("Music", Clip ("MenuTheme", 120f)).gameObject.AddComponent<SetVolumeSound> ();
		music.Music = true;
		music.Realtime = true;
		music._Slider = menu.SliderMusic;
	}

	public static void Prolog ()
	{
		// Turned 180° about y, the player's forward (0, 0, 1) becomes (0, 0, -1), facing the
		// triggers laid out along -z.
		var player = new GameObject ("Player", typeof(CharacterController), typeof(PlayerController), typeof(PlayerInput)) { tag = "Player" };
		GameObject camera = Child ("Camera", player, typeof(AudioSource), typeof(RayHit), typeof(Animation), typeof(BlurOptimized));
		camera.transform.localPosition = new Vector3 (0f, 1.6f, 0f);
		player.transform.rotation = Quaternion.Euler (0f, 180f, 0f);
		// One HandTremor per tremor type, scaled by one plus the enum value: value 0 gets (1, 0.5,
		// 0.25), value 1 gets (2, 1, 0.5).
		foreach (HandTremor.TremorType type in Enum.GetValues (typeof(HandTremor.TremorType))) {
			HandTremor tremor = camera.AddComponent<HandTremor> ();
			tremor.tremorType = type;
			tremor.angles = new Vector3 (1f, 0.5f, 0.25f) * (1 + (int)type);
		}
		var start = new AnimationClip { name = "Start", length = 2f };
		start.AddEvent (new AnimationEvent { time = 1f, functionName = "NoteEvent" });
		camera.GetComponent<Animation> ().clip = start;
		var blur = camera.GetComponent<BlurOptimized> ();
		blur.enabled = false;
		var controller = player.GetComponent<PlayerController> ();
		controller.controller = player.GetComponent<CharacterController> ();
		controller.startAnimation = camera.GetComponent<Animation> ();
		player.GetComponent<PlayerInput> ().playerController = controller;
		// One white flash object with a 0.5 s Flash clip, shared by RayHit, the flash trigger and
		// the kid.
		GameObject white = Animated ("WhiteFlash", Vector3.zero, "Flash", 0.5f);
		var rayHit = camera.GetComponent<RayHit> ();
		rayHit.distance = 6f;
		rayHit.ClipNote1 = Clip ("Note", 1f);
		rayHit.ClipScreap = Clip ("Scream", 2f);
		rayHit.AnimationWhite = white.GetComponent<Animation> ();

		GameObject canvas = Canvas ();
		MenuPause pause = Child ("PauseMenu", canvas, typeof(MenuPause)).GetComponent<MenuPause> ();
		pause.MenuPauseObject = Child ("PausePanel", canvas);
		pause.ButtonPause = Child ("PauseButton", canvas);
		pause.SliderSensitive = Slider ("SensitiveSlider", pause.MenuPauseObject, 0f);
		pause.SliderSoundFX = Slider ("SoundFXSlider", pause.MenuPauseObject, 0f);
		pause.SliderMusic = Slider ("MusicSlider", pause.MenuPauseObject, 0f);
		pause.MenuPauseObject.SetActive (false);
		pause._BlurOptimized = blur;
		// This ambient source is later passed to both monster attacks as their background music.
		AudioSource music = Sound ("Music", Clip ("Ambient", 300f));
		music.gameObject.AddComponent<SetVolumeSound> ().Music = true;
		Sound ("FX", null).gameObject.AddComponent<SetVolumeSound> ().SoundFX = true;

		// Trigger z values fall along the walk: tremor -15, sound -22, flash -29, door -34, ball
		// -41 and -50, glitch -56, battery -62, kid -68 and -75, monsters -84 and -108, end -118.
		var tremorTrigger = Trigger<TriggerTremor> ("TremorTrigger", -15f);
		tremorTrigger.tremorType = HandTremor.TremorType.LightStress;
		tremorTrigger.time = 2f;

		var sound = Trigger<TriggerSound> ("SoundTrigger", -22f, typeof(AudioSource));
		sound.Clip = Clip ("Whisper", 2f);
		sound.delay = 0.5f;
		sound.stereoCurve = new AnimationCurve (new Keyframe (0f, -1f), new Keyframe (1f, 1f));

		var flash = Trigger<TriggerWhiteFlash> ("FlashTrigger", -29f);
		flash.animationWhite = white.GetComponent<Animation> ();
		flash.delay = 0.3f;

		// The door has no default clip; the trigger at -34 carries the DoorSlam clip and the Slam
		// sound for it.
		GameObject door = Animated ("Door", new Vector3 (3f, 0f, -36f), null, 0f, typeof(AudioSource));
		var total = Trigger<TriggerTotal> ("TotalTrigger", -34f);
		total._Animation = door.GetComponent<Animation> ();
		total.clipAnimaionTotal = new AnimationClip { name = "DoorSlam", length = 1f };
		total._AudioSource = door.GetComponent<AudioSource> ();
		total.clipAudio = Clip ("Slam", 1.5f);

		// The ball's Roll animation and its rolling sound both loop.
		GameObject ball = Animated ("Ball", new Vector3 (3f, 0.5f, -45f), "Roll", 0.8f, typeof(AudioSource));
		ball.GetComponent<Animation> ().wrapMode = WrapMode.Loop;
		ball.GetComponent<AudioSource> ().clip = Clip ("Rolling", 1f);
		ball.GetComponent<AudioSource> ().loop = true;
		// Two TriggerBall components share the ball: the first keeps triggerType's default value,
		// the second is set to BallStop, 9 units further along.
		var ballStart = Trigger<TriggerBall> ("BallStartTrigger", -41f, typeof(AudioSource), typeof(Animator));
		ballStart.ball = ball;
		ballStart.soundOffset = 0.5f;
		var ballStop = Trigger<TriggerBall> ("BallStopTrigger", -50f, typeof(AudioSource), typeof(Animator));
		ballStop.ball = ball;
		ballStop.triggerType = TriggerBall.TriggerType.BallStop;

		var overlay = new GameObject ("CameraOverlay", typeof(RectTransform), typeof(CameraManager)).GetComponent<CameraManager> ();
		// One hidden overlay per enum name in value order, so index equals the enum value and
		// batteryOverlays[2] is BatteryLow; index 0, BatteryFull, is then shown.
		overlay.batteryOverlays = Overlays (overlay.gameObject, "Battery", typeof(CameraManager.BatteryStatus));
		overlay.batteryOverlays [0].SetActive (true);
		overlay.glitchOverlays = Overlays (overlay.gameObject, "Glitch", typeof(CameraManager.GlitchesStrength));
		var glitch = Trigger<TriggerCameraGlitch> ("GlitchTrigger", -56f);
		glitch.cameraManager = overlay;
		glitch.strength = CameraManager.GlitchesStrength.Medium;
		glitch.time = 1f;
		var battery = Trigger<TriggerCameraBattery> ("BatteryTrigger", -62f);
		battery.cameraManager = overlay;
		battery.status = CameraManager.BatteryStatus.Low;
		battery.delay = 0.5f;

		// The trigger object carries the crying source and its echo filter; the kid model stands
		// 11 units further, at z -79.
		var kid = Trigger<KidBehaviour> ("KidTrigger", -68f, typeof(AudioSource), typeof(AudioEchoFilter));
		kid.GetComponent<AudioSource> ().clip = Clip ("Crying", 3f);
		kid.kidSource = Animated ("Kid", new Vector3 (2f, 0f, -79f), "Cry", 2f);
		kid.armedMesh = Child ("KidArmed", kid.kidSource, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer> ();
		kid.shapedMesh = Child ("KidShaped", kid.kidSource, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer> ();
		// Trigger<BoxCollider> finds the box the helper already made and returns it, so this last
		// trigger has no script of its own.
		kid.lastTrigger = Trigger<BoxCollider> ("KidLastTrigger", -75f);
		kid.animationWhite = white.GetComponent<Animation> ();
		kid.clipAnimationWhite = white.GetComponent<Animation> ().clip;

		// First attack: trigger at -84, monster placed at -90, no delay, 1.5 s attack time.
		Monster ("MonsterFirst", -84f, MonsterAttack.AttackNumber.First, 0f, 1.5f, player, music);

		// The ghost is tagged Total; its 2 × 3 × 1 box, centred 1.5 up, spans y 0 to 3 above its
		// origin at z -100.
		GameObject ghost = Animated ("Ghost", new Vector3 (0f, 0f, -100f), null, 0f, typeof(BoxCollider));
		ghost.tag = "Total";
		ghost.GetComponent<Animation> ().AddClip (new AnimationClip { name = "AttackB", length = 1f }, "AttackB");
		ghost.GetComponent<BoxCollider> ().center = new Vector3 (0f, 1.5f, 0f);
		ghost.GetComponent<BoxCollider> ().size = new Vector3 (2f, 3f, 1f);

		Monster ("MonsterLast", -108f, MonsterAttack.AttackNumber.Last, 0.5f, 2f, player, music);

		// At -118 the end trigger's own DelaySceneLoader is pointed at Loading.
		var end = Trigger<TriggerEndGame> ("EndTrigger", -118f, typeof(DelaySceneLoader));
		end.finalAnimation = Animated ("FinalFade", Vector3.zero, "Final", 2f).GetComponent<Animation> ();
		end.delay = 1f;
		end.sceneLoader = end.GetComponent<DelaySceneLoader> ();
		end.sceneLoader.sceneName = "Loading";
	}

	static void Loading ()
	{
		GameObject canvas = Canvas ();
		var loader = Child ("Loader", canvas, typeof(LoadGamesAsync), typeof(DelaySceneLoader)).GetComponent<LoadGamesAsync> ();
		// The Loading scene's DelaySceneLoader targets Menu.
		loader.loader = loader.GetComponent<DelaySceneLoader> ();
		loader.loader.sceneName = "Menu";
		loader.ImageLoad = LoadingBar (canvas);
		loader.PrefabLadon = handImprint;
		Child ("SkipButton", canvas, typeof(Skip));
	}

	static GameObject Canvas () => new GameObject ("Canvas", typeof(RectTransform)) { tag = "PARENT" };

	static GameObject Child (string name, GameObject parent, params Type[] components)
	{
		var child = new GameObject (name, components);
		child.transform.SetParent (parent.transform);
		return child;
	}

	static Image LoadingBar (GameObject parent)
	{
		var bar = Child ("LoadingBar", parent, typeof(RectTransform), typeof(Image)).GetComponent<Image> ();
		bar.rectTransform.sizeDelta = new Vector2 (0f, 40f);
		return bar;
	}

	static Slider Slider (string name, GameObject parent, float value)
	{
		var slider = Child (name, parent, typeof(Slider)).GetComponent<Slider> ();
		slider.value = value;
		return slider;
	}

	/// <summary>
	/// Mono at 44100 Hz with seconds × 44100 samples, so the clip lasts the given seconds: 2 s
	/// gives 88200 samples, and fractions of a sample are cut.
	/// </summary>
	static AudioClip Clip (string name, float seconds) => AudioClip.Create (name, (int)(seconds * 44100), 1, 44100, false);

	static AudioSource Sound (string name, AudioClip clip)
	{
		var source = new GameObject (name, typeof(AudioSource)).GetComponent<AudioSource> ();
		source.clip = clip;
		source.loop = true;
		return source;
	}

	/// <summary>An object with an Animation, whose clip is named unless clipName is null.</summary>
	static GameObject Animated (string name, Vector3 position, string clipName, float length, params Type[] more)
	{
		var animated = new GameObject (name, more);
		animated.AddComponent<Animation> ();
		animated.transform.position = position;
		if (clipName != null)
			animated.GetComponent<Animation> ().clip = new AnimationClip { name = clipName, length = length };
		return animated;
	}

	/// <summary>A trigger box across the player's path, which runs from z = 0 towards -z.</summary>
	static T Trigger<T> (string name, float z, params Type[] more) where T : Component
	{
		// The box is 8 wide, 4 high and 1 deep, centred one unit up, so it spans x -4 to 4, y -1
		// to 3 and z ± 0.5 around the given z.
		var trigger = new GameObject (name, typeof(BoxCollider));
		trigger.transform.position = new Vector3 (0f, 0f, z);
		var box = trigger.GetComponent<BoxCollider> ();
		box.isTrigger = true;
		box.center = Vector3.up;
		box.size = new Vector3 (8f, 4f, 1f);
		foreach (Type type in more)
			trigger.AddComponent (type);
		// If T is already there, as BoxCollider or one of the extra types, that component is
		// returned instead of a second one being added.
		return trigger.GetComponent<T> () ?? trigger.AddComponent<T> ();
	}

	static GameObject[] Overlays (GameObject parent, string prefix, Type levels)
	{
		string[] names = Enum.GetNames (levels);
		var overlays = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++) {
			overlays [i] = Child (prefix + names [i], parent, typeof(RectTransform), typeof(Image));
			overlays [i].SetActive (false);
		}
		return overlays;
	}

	static void Monster (string name, float z, MonsterAttack.AttackNumber number, float delay, float time, GameObject player, AudioSource music)
	{
		var attack = Trigger<MonsterAttack> (name + "Trigger", z);
		attack.attackNumber = number;
		attack.delay = delay;
		attack.time = time;
		attack.turnTime = 0.5f;
		attack.playerController = player.GetComponent<PlayerController> ();
		attack.backgroundMusic = music;
		// The monster stands 6 units past its trigger along -z, with a child 2 units up held as
		// monsterHead.
		attack.monster = Animated (name, new Vector3 (0f, 0f, z - 6f), "Attack", 1f);
		attack.monsterHead = Child (name + "Head", attack.monster).transform;
		attack.monsterHead.localPosition = new Vector3 (0f, 2f, 0f);
	}
}
