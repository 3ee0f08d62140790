using System;

/// <summary>
/// Holder for an int that game code keeps in a guarded slot; here the value is kept as it is.
/// A class, so list and array elements can be written through Data.
/// </summary>
[Serializable]
public class SecInt
{
	private int m_data;

	public SecInt(int value)
	{
		m_data = value;
	}

	public int Data
	{
		get { return m_data; }
		set { m_data = value; }
	}

	public override string ToString()
	{
		return m_data.ToString();
	}
}
