/*
 * Moves the player forward along the ground while walk mode is on, with a constant downward pull,
 * and ties walking to the Walk hand tremor. Walking can be barred for a time, which also ends any
 * current walk. The rotation can snap or lerp toward a point. Plays a start animation on Start and
 * loads the Menu scene on request.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
	[Header( "Main Setup" )]
	public CharacterController controller;
	public Animation startAnimation;
	public float walkSpeed = 6f;

	float gravity = 200f;
	bool walking;
	bool modeHadSet;
	bool prohibitWalk;

	[HideInInspector]
	public bool controllable = true;

	void Start()
	{
		startAnimation.Play();
	}

    void Update()
	{
		if (controllable)
		{
            // Forward is flattened and normalized, so looking up or down doesn't slow walking.
            // Gravity is subtracted after normalizing, and the sum is scaled by walkSpeed and
            // deltaTime.
            Vector3 move = transform.forward * BoolToFloat(walking);
            move = Vector3.ProjectOnPlane(move, Vector3.up).normalized;
			move -= Vector3.up * gravity * Time.deltaTime;
			controller.Move(move * walkSpeed * Time.deltaTime);
		}
	}

	/// <summary>
	/// modeHadSet makes repeated true or false calls do nothing, so the tremor switches once per
	/// change. A true call while walking is barred does nothing.
	/// </summary>
	public void OnSetModeWalk( bool _mode )
	{
		if (!prohibitWalk && _mode)
		{
			if(!modeHadSet)
			{
				HandTremor.EnableTremor(HandTremor.TremorType.Walk);
				walking = _mode;
				modeHadSet = true;
			}
		}
		else if(!_mode && modeHadSet)
		{
			HandTremor.DisableTremor(HandTremor.TremorType.Walk);
			walking = _mode;
			modeHadSet = false;
		}
	}

	public void ProhibitWalk()
	{
		prohibitWalk = true;
		OnSetModeWalk(false);
	}

	public void ProhibitWalk( float delay )
	{
		ProhibitWalk();
		// Lifts the ban after delay. A walk stopped by the ban isn't resumed; another
		// OnSetModeWalk(true) call is needed.
		Invoke("DisableProhibitWalk", delay);
	}

	public void SetLookAt( Vector3 target )
	{
		transform.LookAt( target );
	}

	/// <summary>
	/// Finds the target rotation by looking at the target and then restoring the rotation, so the
	/// turn starts from the current rotation.
	/// </summary>
	public void SetLookAt( Vector3 target, float time)
	{
		Quaternion curRot = transform.rotation;
		transform.LookAt(target);
		Quaternion rot = transform.rotation;
		transform.rotation = curRot;
		StartCoroutine(RotateToTarget(rot, time));
	}

	IEnumerator RotateToTarget( Quaternion rot, float time )
	{
		Quaternion startRot = transform.rotation;
		float startTime = Time.time;
		// The loop stops once time has passed. The last frame sets t at or just under 1, and rot
		// isn't assigned again afterwards.
		while( Time.time - startTime <= time )
		{
			float t = ( Time.time - startTime ) / time;
			transform.rotation = Quaternion.Lerp( startRot, rot, t );
			yield return null;
		}
	}

	public void DisableProhibitWalk()
	{
		prohibitWalk = false;
	}

	public void OnMenu()
	{
		SceneManager.LoadScene ("Menu");
	}

	float BoolToFloat(bool value)
	{
		return value ? 1f : 0f;
	}
}
