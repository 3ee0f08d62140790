// Stand-in for the game server's packet encoder (the real game server is not part of this
// project). Writes the body of a frame little-endian, as the client's ReceivePacket reads it;
// tests use it to lay out GameData packets for GameServer.SendGameData.
using System;
using System.Collections.Generic;
using System.Text;

namespace GameServerStub
{
	public class PacketWriter
	{
		readonly List<byte> m_data = new List<byte>();

		public PacketWriter Put1(int value)
		{
			m_data.Add((byte)value);
			return this;
		}

		public PacketWriter Put2(int value)
		{
			m_data.Add((byte)value);
			m_data.Add((byte)(value >> 8));
			return this;
		}

		public PacketWriter Put4(int value)
		{
			for (int i = 0; i < 4; i++)
			{
				m_data.Add((byte)(value >> (8 * i)));
			}
			return this;
		}

		public PacketWriter PutFloat(float value)
		{
			return Put4(BitConverter.SingleToInt32Bits(value));
		}

		/// <summary>Length (1 byte) and UTF-8 bytes.</summary>
		public PacketWriter PutString(string value)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(value);
			Put1(bytes.Length);
			m_data.AddRange(bytes);
			return this;
		}

		public byte[] ToArray()
		{
			return m_data.ToArray();
		}
	}
}
