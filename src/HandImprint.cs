/*
 * Places an image at a random position, size and angle under the object tagged PARENT, then fades
 * its alpha to zero and destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class HandImprint : MonoBehaviour
{
	public Image _Image;
	public float Alpha = 1f;

	public float speed;

	void Start ()
	{
		transform.SetParent( GameObject.FindWithTag( "PARENT" ).transform );
		GetComponent<RectTransform> ().anchoredPosition = new Vector2 (Random.Range (-497f, 580f), Random.Range (-233f, 286f));
		float scale = Random.Range (1f, 1.5f);
		transform.localScale = new Vector3 (scale, scale, 1f);
		GetComponent<RectTransform> ().localRotation = Quaternion.Euler (0f, 0f, Random.Range (0f, 360f));
		speed = Random.Range (1f, 2.5f);
	}

	void Update ()
	{
		// Alpha starts at 1 and drops by deltaTime/speed each frame, so with speed 2 the fade
		// takes about 2 seconds.
		Alpha -= Time.deltaTime / speed;
		_Image.color = new Color (_Image.color.r, _Image.color.g, _Image.color.b, Alpha);
		if (Alpha <= 0f)
			Destroy (gameObject);
	}
}
