/// <summary>
/// The camera blur settings of one StageManager.BlurType, copied into SuperBlurFast by
/// StageManager.SetBlur.
/// </summary>
public class BlurOption
{
	public float interpolation;
	public int downsample;
	public int iterations;

	public BlurOption(float interpolation, int downsample, int iterations)
	{
		this.interpolation = interpolation;
		this.downsample = downsample;
		this.iterations = iterations;
	}
}
