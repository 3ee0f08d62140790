// Stand-in for the Super Blur camera effect (asset "SuperBlur" by PavelDoGreat): the settings only;
// nothing is rendered. enabled comes from Behaviour.
using UnityEngine;

namespace SuperBlur
{
	public class SuperBlurBase : MonoBehaviour
	{
		public float interpolation = 1f;
		public int downsample = 1;
		public int iterations = 1;
	}

	public class SuperBlurFast : SuperBlurBase { }
}
