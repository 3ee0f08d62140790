/*
 * Plain data record holding a skill id, its level and a lineY value.
 */
using UnityEngine;

public class AISkillInfo
{
	public int skillId;
	public int level;
	public int lineY;
}
