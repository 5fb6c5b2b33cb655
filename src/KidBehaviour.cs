/*
 * Runs a scripted kid scare. Entering this object's trigger starts looped crying, which gets
 * louder and less echoed as the player approaches. Start installs a KidEvent on lastTrigger, which
 * later calls the turn, stand-up, mouth, flash and disable steps here. After the first meeting,
 * LateUpdate applies every frame the kid's rotation and the two blend-shape weights written by the
 * coroutines. Public overloads with a delay schedule the private parameterless methods by name
 * through Invoke.
 */
using UnityEngine;
using System.Collections;

public class KidBehaviour : MonoBehaviour
{
	public GameObject kidSource;
	public float extraDistance = 1f;
	public SkinnedMeshRenderer armedMesh;
	public SkinnedMeshRenderer shapedMesh;
	[Space( 10 )]
	public Collider lastTrigger;
	public Animation animationWhite;
	public AnimationClip clipAnimationWhite;

	Animation anim;
	AudioSource audioSource;
	AudioEchoFilter echoFilter;

	float openMouthFactor;
	float standUpFactor;

	Quaternion kidCurrentRotation;
	Quaternion LookRot;

	bool met;
	bool turning;
	float startDistance;

	[HideInInspector]
	public PlayerController playerController;

	Transform player;
	Transform kidTransform;

	public void EnableCrying()
	{
		anim.Play();
		audioSource.Play();
	}

	/// <summary>
	/// A positive delay schedules the parameterless overload by name. Zero or a negative delay
	/// stops the crying now.
	/// </summary>
	public void DisableCrying( float delay )
	{
		if( delay > 0f )
			Invoke( "DisableCrying", delay );
		else
			DisableCrying();
	}

	public void EnableFlash()
	{
		animationWhite.Play();
	}

	public void EnableFlash( float delay )
	{
		if( delay != 0f )
			Invoke( "EnableFlash", delay );
		else
			EnableFlash();
	}

	public void DisableKid( float delay )
	{
		Invoke( "DisableKid", delay );
	}

	public void StandUp( float duration, float delay )
	{
		StartCoroutine( BlendShapeActivate( 0, duration, delay ) );
	}

	public void OpenMouth( float duration, float delay )
	{
		StartCoroutine( BlendShapeActivate( 1, duration, delay ) );
	}

	public void ChangeMesh()
	{
		armedMesh.enabled = false;
		shapedMesh.enabled = true;
	}

	public void TurnToPlayer( float duration, float delay )
	{
		StartCoroutine( TurnToPlayerCoroutine( duration, delay ) );
	}

	void DisableKid()
	{
		kidSource.SetActive( false );
	}

	void DisableCrying()
	{
		anim.Stop();
		audioSource.Stop();
	}

	/// <summary>
	/// Without lastTrigger the behaviour removes itself, so none of the setup below runs.
	/// </summary>
	void Start()
	{
		if( lastTrigger == null )
		{
			Destroy( this );
			return;
		}
		kidTransform = kidSource.transform;
		// The KidEvent added to lastTrigger calls back into this behaviour when the player reaches
		// it.
		lastTrigger.gameObject.AddComponent< KidEvent >().SetKidBehaviour( this );
		shapedMesh.enabled = false;
		anim = kidSource.GetComponent< Animation >();
		anim.wrapMode = WrapMode.Loop;
		audioSource = GetComponent< AudioSource >();
		echoFilter = GetComponent< AudioEchoFilter >();
		audioSource.loop = true;
		audioSource.Stop();
		animationWhite.clip = clipAnimationWhite;
	}

	void Update()
	{
		if( met )
		{
			// startDistance includes extraDistance, so sub starts at 0 on meeting. For example,
			// startDistance 5 and distance 2 give sub 0.6, volume at 60% of the FX volume and echo
			// wet mix 0.4.
			float floatDis = Vector3.Distance( player.position, kidSource.transform.position );
			float sub = Mathf.Clamp( 1f - ( floatDis / startDistance ), 0f, 1f );
			audioSource.volume = Mathf.Lerp( 0f, SetVolumeSound.commonFXVolume, sub );
			if( echoFilter != null )
				echoFilter.wetMix = 1f - sub;
		}
	}

	void LateUpdate()
	{
		if( met )
		{
			// Set in LateUpdate so it overrides the looping animation. While turning, the lerped
			// rotation stands; otherwise the final LookRot is used.
			kidTransform.rotation = kidCurrentRotation;
			if( !turning )
				kidTransform.rotation = LookRot;
			// The weights run from 0 to 100, as written by BlendShapeActivate.
			shapedMesh.SetBlendShapeWeight( 0, standUpFactor );
			shapedMesh.SetBlendShapeWeight( 1, openMouthFactor );
		}
	}

	void OnTriggerEnter( Collider other )
	{
		if( !met && other.tag == "Player" )
		{
			player = other.transform;
			playerController = player.GetComponent< PlayerController >();
			EnableCrying();
			startDistance = Vector3.Distance( player.position, kidSource.transform.position ) + extraDistance;
			// LateUpdate holds the kid at these until it turns to the player.
			kidCurrentRotation = LookRot = kidTransform.rotation;
			met = true;
		}
	}

	IEnumerator BlendShapeActivate( int shapeID, float duration, float delay )
	{
		if( delay != 0f )
			yield return new WaitForSeconds( delay );
		float startTime = Time.time;
		// The factor is t times 100. Halfway through duration it is 50, and it nears 100 as the
		// loop ends.
		while( Time.time - startTime <= duration )
		{
			float t = ( Time.time - startTime ) / duration;
			if( shapeID == 0 )
				standUpFactor = t * 100f;
			else if( shapeID == 1 )
				openMouthFactor = t * 100f;
			yield return null;
		}
	}

	IEnumerator TurnToPlayerCoroutine( float duration, float delay )
	{
		if( delay != 0f )
			yield return new WaitForSeconds( delay );
		turning = true;
		Quaternion startRot = kidTransform.rotation;
		// Looks at the player at the kid's own height, so only the yaw changes.
		kidTransform.LookAt( new Vector3( player.position.x, kidTransform.position.y, player.position.z) );
		LookRot = kidTransform.rotation;
		float startTime = Time.time;
		while( Time.time - startTime <= duration )
		{
			float t = ( Time.time - startTime ) / duration;
			kidCurrentRotation = Quaternion.Lerp( startRot, LookRot, t );
			yield return null;
		}
		kidTransform.rotation = LookRot;
		turning = false;
	}
}
