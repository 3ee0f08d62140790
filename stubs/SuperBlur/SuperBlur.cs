// Stand-in for the Super Blur camera effect (asset "SuperBlur" by PavelDoGreat): the settings only;
// nothing is rendered. enabled comes from Behaviour.
using UnityEngine;

namespace SuperBlur
{
	public enum BlurKernelSize { Small, Medium, Big }

	public class SuperBlurBase : MonoBehaviour
	{
		public BlurKernelSize kernelSize = BlurKernelSize.Medium;
		[Range(0f, 1f)] public float interpolation = 1f;
		[Range(0, 4)] public int downsample = 1;
		[Range(1, 8)] public int iterations = 1;
		public bool gammaCorrection = true;
	}

	public class SuperBlurFast : SuperBlurBase { }
}
