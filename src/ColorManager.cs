using UnityEngine;

/// <summary>
/// Shared UI colours: one per combo step, one per team and the free-for-all colour.
/// </summary>
public class ColorManager
{
	private static ColorManager m_inst = null;

	public Color[] comboStepColor = new Color[]
	{
		new Color(1.0f, 1.0f, 1.0f),
		new Color(1.0f, 0.9f, 0.3f),
		new Color(1.0f, 0.6f, 0.2f),
		new Color(1.0f, 0.3f, 0.3f),
		new Color(0.8f, 0.4f, 1.0f),
	};
	public Color[] teamColor = new Color[]
	{
		new Color(0.3f, 0.6f, 1.0f),
		new Color(1.0f, 0.35f, 0.35f),
	};
	public Color FFAColor = new Color(0.4f, 0.9f, 0.4f);

	public static ColorManager Inst
	{
		get
		{
			if (m_inst == null)
			{
				m_inst = new ColorManager();
			}

			return m_inst;
		}
	}
}
