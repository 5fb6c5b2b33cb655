/*
 * Exposes Application.OpenURL as a public method taking the link as its only argument.
 */
using UnityEngine;

public class OpenInternetLink : MonoBehaviour
{
	public void OpenLink(string link)
	{
		Application.OpenURL (link);
	}
}
