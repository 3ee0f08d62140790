using System;

/// <summary>
/// One packet from the game server: its type and body, read front to back. Every value of more
/// than one byte is little-endian, in the replies and in the requests GameServerManager writes.
/// </summary>
public class ReceivePacket
{
	enGeneralServerPacket m_packetType = enGeneralServerPacket.None;
	byte[] m_data = null;
	int m_offset = 0;

	public ReceivePacket(enGeneralServerPacket packetType, byte[] data)
	{
		m_packetType = packetType;
		m_data = data;
	}

	public enGeneralServerPacket packetType
	{
		get { return m_packetType; }
	}

	/// <summary>
	/// Read position in the body; reading past the end throws.
	/// </summary>
	public int offset
	{
		get { return m_offset; }
		set { m_offset = value; }
	}

	public byte Decode1()
	{
		byte value = m_data[m_offset];
		m_offset += 1;
		return value;
	}

	public ushort Decode2()
	{
		ushort value = (ushort)(m_data[m_offset] | (m_data[m_offset + 1] << 8));
		m_offset += 2;
		return value;
	}

	public uint Decode4()
	{
		uint value = (uint)(m_data[m_offset] | (m_data[m_offset + 1] << 8) | (m_data[m_offset + 2] << 16) | (m_data[m_offset + 3] << 24));
		m_offset += 4;
		return value;
	}

	public float DecodeFloat()
	{
		return BitConverter.Int32BitsToSingle((int)Decode4());
	}
}
