/*
 * Drives one shared object's local rotation from several tremor components, each of one type, by
 * summing their current offsets every frame. The static EnableTremor and DisableTremor methods
 * switch on or off every registered component of a type. Enabling calls Awake again, which starts
 * a coroutine. The coroutine plays one curve cycle scaled by the angles and restarts itself until
 * the component is inactive. The first Awake of each component registers it and schedules
 * LateInitialize after the static delay. LateInitialize records the object's local rotation as the
 * shared base. A component on a different GameObject from those already registered destroys
 * itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HandTremor : MonoBehaviour
{
	public enum TremorType
	{
		Breathing,
		Walk,
		LightStress,
		Stress,
		Explosion
	}

	public TremorType tremorType;

	public Vector3 angles;
	public float frequency = 1f;
	/// <summary>
	/// Keys at -0.25, 0.25 and 0.75 with ping-pong wrapping. Over t from 0 to 1 the value starts
	/// near 0, reaches +0.5 at 0.25, falls to -0.5 at 0.75 and returns toward 0 at 1.
	/// </summary>
	static AnimationCurve transitionCurve = new AnimationCurve 
	(
		new Keyframe( -0.25f, -0.5f ),
		new Keyframe( 0.25f, 0.5f ),
		new Keyframe( 0.75f, -0.5f )
	);
	public bool random;
	bool initialized;
	bool initializing;
	bool isActive;
	Vector3 currentRot;

	static List< HandTremor > allTremors;
	/// <summary>
	/// The first LateInitialize sets this base rotation, which all components share. NewRotSetter
	/// casts it to Quaternion, which needs it to hold a value.
	/// </summary>
	static Quaternion? defaultRot;

	HandTremor()
	{
		allTremors = new List< HandTremor >();
		transitionCurve.preWrapMode = WrapMode.PingPong;
		transitionCurve.postWrapMode = WrapMode.PingPong;
	}

	void Awake()
	{
		// Runs at startup and again from EnableTremor. An active, initialized component starts its
		// cycle at once. Otherwise it waits the delay plus 0.05 s, so LateInitialize has set the
		// base rotation first.
		if( !initializing && isActive )
		{
			if( initialized )
				StartCoroutine( NewRotSetter( 0f ) );
			else
				StartCoroutine( NewRotSetter( delay + 0.05f ) );
		}
		if( !initializing && !initialized )
		{
			initializing = true;
			allTremors.Add( this );
			for( int i = 0; i < allTremors.Count - 1; i++ )
			if( gameObject != allTremors[ i ].gameObject )
			{
				print( "All tremor objects must have one gameObject!" );
				Destroy( this );
				return;
			}
			Invoke( "LateInitialize", delay );
		}
	}

	void LateInitialize()
	{
		if( defaultRot == null )
			defaultRot = transform.localRotation;
		StartCoroutine( NewRotSetter( 0f ) );
		initialized = true;
		initializing = false;
	}

	void OnDestroy()
	{
		allTremors.Remove( this );
	}

	static float delay = 1.5f;

	IEnumerator NewRotSetter( float delay )
	{
		if( !isActive )
		{
			currentRot = Vector3.zero;
			transform.localRotation = ( Quaternion )defaultRot;
			yield break;
		}
		if( delay != 0f )
			yield return new WaitForSeconds( delay );
		float startTime = Time.time;
		Vector3 anglesTmp;
		if( random )
			anglesTmp = new Vector3( angles.x * Random.value, angles.y * Random.value, angles.z * Random.value );
		else
			anglesTmp = angles;
		// With frequency 1, one cycle lasts one second while t runs from 0 to 1 through the curve.
		// Afterwards the base rotation is restored and the next cycle starts, picking fresh random
		// angles if random is set.
		while( Time.time - startTime <= frequency )
		{
			float t = ( Time.time - startTime ) / frequency;
			currentRot = transitionCurve.Evaluate( t ) * anglesTmp;
			// Offsets from every registered component are summed onto the base, so active types
			// layer on each other.
			transform.localRotation = ( Quaternion )defaultRot * Quaternion.Euler( GetCommonRot() );
			yield return null;
		}
		transform.localRotation = ( Quaternion )defaultRot;
		StartCoroutine( NewRotSetter( 0f ) );
	}

	static Vector3 GetCommonRot()
	{
		Vector3 v = Vector3.zero;
		foreach( HandTremor handTremor in allTremors )
			v += handTremor.currentRot;
		return v;
	}

	public static void EnableTremor( TremorType type )
	{
		foreach( HandTremor tremor in allTremors )
			if( tremor.tremorType == type && !tremor.isActive )
			{
				tremor.isActive = true;
				tremor.Awake();
			}
	}

	public static void EnableTremor( TremorType type, float duration )
	{
		EnableTremor( type );
		DisableTremor( type, duration );
	}

	public static void DisableTremor( TremorType type )
	{
		foreach( HandTremor tremor in allTremors )
			if( tremor.tremorType == type )
				tremor.StartCoroutine( tremor.Disabling( 0f ) );
	}

	public static void DisableTremor( TremorType type, float time )
	{
		foreach( HandTremor tremor in allTremors )
			if( tremor.tremorType == type )
				tremor.StartCoroutine( tremor.Disabling( time ) );
	}
	/// <summary>
	/// Clears isActive only. The running cycle finishes, and the next NewRotSetter call resets to
	/// the base rotation and stops.
	/// </summary>
	IEnumerator Disabling( float t )
	{
		if( t != 0f )
			yield return new WaitForSeconds( t );
		isActive = false;
		yield return null;
	}
}
