/*
 * Loads the scene named by the DelaySceneLoader asynchronously, widening a bar image with the
 * progress. While mode is 1, Update spawns a prefab every half second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class LoadGamesAsync : MonoBehaviour {

	public DelaySceneLoader loader;
	public int mode = 1;
	public Image ImageLoad;
	public GameObject PrefabLadon;
	// Use this for initialization
	void Start () {
		StartCoroutine (launchLevel());
	}
	private int pRounded;

	IEnumerator launchLevel()
	{
		AsyncOperation async = SceneManager.LoadSceneAsync(loader.GetSceneName(),LoadSceneMode.Single);

		while(!async.isDone)
		{
			pRounded = Mathf.RoundToInt(async.progress*100);

			// The width is 12.02 per percent, so progress 0.5 gives pRounded 50 and a width of
			// 601.
			ImageLoad.rectTransform.sizeDelta = new Vector2( 12.02f*pRounded ,ImageLoad.rectTransform.sizeDelta.y);  

			yield return true;
		}
	}



	IEnumerator launchLevelFake()
	{
		float startTime = Time.time;
		
		// pRounded grows 20 per second for 5 seconds, reaching about 100, the same width as full
		// progress.
		while (Time.time - startTime < 5f) {
			
			float t = (Time.time - startTime) / 0.05f;
			
			pRounded = Mathf.RoundToInt(t);
			
			ImageLoad.rectTransform.sizeDelta = new Vector2( 12.02f*pRounded ,ImageLoad.rectTransform.sizeDelta.y);  
			
			yield return true;
		}
	}




	private float tm;
	// Update is called once per frame
	void Update () {

		if (mode == 1) {

			tm += Time.deltaTime;

			// tm resets after each spawn, giving about two spawns per second.
			if (tm >= 0.5f) {
				Instantiate (PrefabLadon, Vector3.zero, PrefabLadon.transform.rotation);
				tm = 0;
			}
		}


	}
}
