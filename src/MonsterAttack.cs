/*
 * Scripted monster appearance. Entering the trigger once schedules Play after delay. Play shows
 * the monster, blocks input and walking, starts its animation after turnTime and hides it after
 * time. While the monster is active, Update keeps it facing the player horizontally, turns the
 * player toward its head and vibrates on about half the frames. The Last attack also stops the
 * background music.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MonsterAttack : MonoBehaviour
{
	public enum AttackNumber
	{
		First,
		Last
	}
	public AttackNumber attackNumber;
	[Space( 10 )]
	public PlayerController playerController;
	public AudioSource backgroundMusic;
	public GameObject monster;
	public Transform monsterHead;
	public float delay;
	public float turnTime = 1f;
	public float time = 1f;

	bool triggered;
	Transform monsterT;
	Animation monsterAnim;
	Transform player;

	void Awake()
	{
		monster.SetActive( false );
		monsterT = monster.transform;
		monsterAnim = monster.GetComponent< Animation >();
	}

	void OnTriggerEnter( Collider other )
	{
		if( enabled && !triggered && other.tag == "Player" )
		{
			player = other.transform;
			// The Last attack bars walking from the trigger moment for delay plus time. The First
			// bars it only from Play, for time.
			if( attackNumber == AttackNumber.Last )
				playerController.ProhibitWalk( delay + time );
			Invoke( "Play", delay );
			triggered = true;
		}
	}

	void Update()
	{
		if( monster.activeInHierarchy )
		{
			float y = monsterT.position.y;
			monsterT.LookAt( new Vector3( player.position.x, y, player.position.z ) );
			// Called every frame, so each frame starts a new turnTime rotation from the current
			// pose.
			playerController.SetLookAt( monsterHead.position, turnTime );
			if( Random.Range( 0, 2 ) == 0 )
				Handheld.Vibrate();
		}
	}

	void Play()
	{
		if( attackNumber == AttackNumber.First )
			playerController.ProhibitWalk( time );
		else
			backgroundMusic.Stop();
		PlayerInput.ForbidMoves( true );
		monster.SetActive( true );
		monsterAnim.Stop();
		Invoke( "PlayAnimation", turnTime );
		// Both times count from Play, not from each other.
		Invoke( "Stop", time );
	}

	void PlayAnimation()
	{
		monsterAnim.Play();
	}

	void Stop()
	{
		monster.SetActive( false );
		Vector3 eulerAngles = PlayerInput.active.transform.localRotation.eulerAngles;
		// Resyncs the input's stored look angles with the camera's current rotation so control
		// resumes without a jump.
		// eulerAngles run from 0 to 360, so a look upwards comes back near 360 and is made negative.
		float pitch = eulerAngles.x > 180f ? eulerAngles.x - 360f : eulerAngles.x;
		PlayerInput.SetValue( new Vector2( eulerAngles.y + 180f, -pitch ) );
		PlayerInput.ForbidMoves( false );
		// Disabling stops Update and makes OnTriggerEnter ignore the player from now on.
		enabled = false;
	}
}
