// Stand-in of the camera blur of Unity's Standard Assets image effects: enabled means the picture is blurred.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class BlurOptimized : MonoBehaviour { }
}
