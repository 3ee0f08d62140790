/// <summary>
/// Type of a match event, sent as 2 bytes at the head of each GameData. Numbered from 0 in the
/// order DecodeGameData switches on them: the stall skip in GameSlotOther resumes at the raw
/// values 3, 7 and 8 (Map, ComboAttack, AttackDiscountByCreateBlock).
/// </summary>
public enum GameDataType
{
	GameDataType_CharacterPos = 0,
	GameDataType_ShotStart,
	GameDataType_ShotEnd,
	GameDataType_Map,
	GameDataType_BlockCreate,
	GameDataType_BlockDestroy,
	GameDataType_BlockDurationZero,
	GameDataType_ComboAttack,
	GameDataType_AttackDiscountByCreateBlock,
	GameDataType_UseSkill,
	GameDataType_Lose,
	GameDataType_InteractiveTurnCount,
	GameDataType_BlockMove,
}
