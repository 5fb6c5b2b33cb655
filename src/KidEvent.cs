/*
 * Sits on the kid's last trigger and, when the player enters, fires the scare on its KidBehaviour.
 * The kid turns and stands over 0.15 s, opens its mouth from 0.1 s, flashes at 0.6 s and is hidden
 * at 1.5 s. Walking is barred for 2 s.
 */
using UnityEngine;

public class KidEvent : MonoBehaviour
{
	KidBehaviour kidBehaviour;

	public void SetKidBehaviour( KidBehaviour behaviour )
	{
		kidBehaviour = behaviour;
	}

	void OnTriggerEnter( Collider other )
	{
		if( enabled && other.tag == "Player" )
		{
			kidBehaviour.DisableCrying( 0f );
			kidBehaviour.ChangeMesh();
			kidBehaviour.TurnToPlayer( 0.15f, 0f );
			kidBehaviour.StandUp( 0.15f, 0f );
			kidBehaviour.OpenMouth( 0.2f, 0.1f );
			kidBehaviour.EnableFlash( 0.6f );
			kidBehaviour.DisableKid( 1.5f );
			kidBehaviour.playerController.ProhibitWalk( 2f );
			// The scare plays once.
			enabled = false;
		}
	}
}
