/// <summary>
/// Packet type of a game server frame (two bytes after the length). kc = sent by the client,
/// ks = sent by the server.
/// </summary>
public enum enGeneralServerPacket
{
	None = 0,

	kcReqSkillLevelUp = 1,
	kcReqSkillPackGacha = 2,
	kcReqReward = 3,
	kcSessionExitResult = 4,
	kcReqConnectedUserList = 5,

	ksResSkillLevelUp = 101,
	ksResSkillPackGacha = 102,
	ksResReward = 103,
	ksSessionExitResult = 104,
	ksResConnectedUserList = 105,
	/// <summary>An opponent's match event: slot index (1 byte), then receive index, GameDataType and fields.</summary>
	ksGameData = 110,
}
