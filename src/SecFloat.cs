using System;

/// <summary>
/// Holder for a float, the float counterpart of SecInt; the value is kept as it is.
/// </summary>
[Serializable]
public class SecFloat
{
	private float m_data;

	public SecFloat(float value)
	{
		m_data = value;
	}

	public float Data
	{
		get { return m_data; }
		set { m_data = value; }
	}

	public override string ToString()
	{
		return m_data.ToString();
	}
}
