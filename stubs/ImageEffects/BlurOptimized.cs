// Stand-in for the Standard Assets image effects: the blur keeps its size; nothing is rendered.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class PostEffectsBase : MonoBehaviour { }

	public class BlurOptimized : PostEffectsBase
	{
		public float blurSize = 3f;
	}
}
