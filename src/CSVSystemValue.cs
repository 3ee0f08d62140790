/*
 * Defines one system-value row (a numeric key, a name and a float value) and the Key enum that
 * names the identifiers looked up elsewhere. The key and value are stored in SecInt and SecFloat
 * wrappers. They are read and written through the key and value properties, which pass straight
 * through to each wrapper's Data. Skill-grade code adds a grade index or level offset to the first
 * member of a group, so several Key groups depend on consecutive numbering.
 */
using System;

[System.Serializable]
public class CSVSystemValue
{
    /// <summary>
    /// Members carry explicit, non-contiguous numbers (10 and 23 are absent, for example), so code
    /// must not assume every integer in a range is a defined key.
    /// </summary>
    public enum Key
    {
        BallSpeed = 1,
        BallWaitTick = 2,
        BallTimeScale = 3,

        DragAngleMin = 4,

        GuideBallEnableDragMin = 5,
        GuideBallDistanceScale = 6,
        GuideBallDistanceMax = 7,

        CreateRandomCollisionWallCount = 8,
        CreateRandomCollisionWallHeight = 9,

        GuideBallCount = 11,
        GuideBallByPreBallCount = 12,
        GuideBallUpdatePosDragMin = 13,
        BlockSize = 14,

        ObjectPoolBallMultiple = 15,

        CharGachaCoinPrice = 16,

        GuideBallCountAdd = 17,
        GuideBallCountMulti = 18,

        LobbyMenuTweenDuration = 19,
        RewardHeartCountByAd = 20,
        RewardCoinCountByAd = 21,

        TutorialBarAngleRange = 22,

        SkillUsePopupCheckLine = 24,
        RatingCoin = 25,

        BonusStageRewardBoxPriceCoin = 26,

        GameBgmCheckLine = 31,

        TutorialSkillLevelUpCount = 33,
        CharLegendGachaPointPrice = 34,

        GachaPointAdd = 35,
        TimeFriendHeartRequest = 36,
        BoxPlusIgnoreWaitTime = 37,

        InGameContinueLine = 40,

        CardPackCoinPrice = 44,
        CardPackCashPrice = 45,
        CardPackCoinCountPerDay = 46,

        StageClearCoin = 47,

        RatingPopupPlayCount = 48,

        NickNameChangePrice = 49,

        PvpComboEnableCount = 70,
        PvpTurnEndWaitTime = 71,
        PvpTurnEndWarningTime = 72,
        PvpTurnEndBtShowTime = 73,
        PvpFeverTime = 74,
        PvpFeverTimeScale = 75,
        PvpBallShotNoticeTime = 76,

        WaitTimeTimeScaleCount = 100,
        WaitTimeTimeScale01_CheckTime = 101,
        WaitTimeTimeScale01_Value = 102,

        DateInitCoinLeftCount = 156,
        DateInitShowAdLeftCount = 157,

        EloGradeMax_00 = 180,
        EloGradeMax_01 = 181,
        EloGradeMax_02 = 182,
        EloGradeMax_03 = 183,
        EloGradeMax_04 = 184,
        EloGradeMax_05 = 185,

        GamePointBegin = 200,
        GamePointBoxHit = 201,
        GamePointBoxDestroy = 202,
        GamePointBallBounds = 203,
        GamePointGameEndLeftTurn = 204,
        GamePointBoxEmptyPerfect = 205,
        GamePointGameEndLeftSkill = 206,

        PVPRewardCoin_FFA2_01 = 250,
        PVPRewardCoin_FFA2_02 = 251,

        PVPRewardCoin_FFA3_01 = 260,
        PVPRewardCoin_FFA3_02 = 261,
        PVPRewardCoin_FFA3_03 = 262,

        PVPRewardCoin_FFA4_01 = 270,
        PVPRewardCoin_FFA4_02 = 271,
        PVPRewardCoin_FFA4_03 = 272,
        PVPRewardCoin_FFA4_04 = 273,

        PVPRewardCoin_Team4_01 = 280,
        PVPRewardCoin_Team4_02 = 281,

        ChargeTimeHeart = 300,
        ChargeTimeHeartAd = 301,
        ChargeTimeCoinAd = 302,   
        ChargeTimeResultHeartAd = 303,
        ChargeTimeResultCoinAd = 304,
        ChargeTimeCharGachaFree = 305,

        TutorialCardPack01_SkillType00 = 351,
        TutorialGame01_SkillLine = 353,
        TutorialGame01_AIBall_GroupCount = 370,

        TutorialGame01_AIBall_Time00 = 371,
        TutorialGame01_AIBall_Count00 = 372,
        TutorialGame01_AIBall_Time01 = 373,
        TutorialGame01_AIBall_Count01 = 374,
        TutorialGame01_AIBall_Time02 = 375,
        TutorialGame01_AIBall_Count02 = 376,

        ActionUICool = 500,
        ActionUIGreate = 501,
        ActionUIAwesome = 502,
        ActionUIFantastic = 503,

        FriendInviteFriendNum00 = 600,
        FriendInviteReward00 = 601,

        FriendInviteFriendNum01 = 602,
        FriendInviteReward01 = 603,

        FriendInviteFriendNum02 = 604,
        FriendInviteReward02 = 605,

        /// <summary>
        /// This group and the next both list FFA1, FFA2, FFA3, FFA4 and Team4 in that order, with
        /// last digits 0 to 4.
        /// </summary>
        PvpBoxAttackedDurationPercent_FFA1 = 700,
        PvpBoxAttackedDurationPercent_FFA2 = 701,
        PvpBoxAttackedDurationPercent_FFA3 = 702,
        PvpBoxAttackedDurationPercent_FFA4 = 703,
        PvpBoxAttackedDurationPercent_Team4 = 704,

        // 블록을 공격당한 수 블럭제거량 배수 (팀전/개인전에 따라 다르다.)
        PvpDestroyAttackedBlockMulti_FFA1 = 710,
        PvpDestroyAttackedBlockMulti_FFA2 = 711,
        PvpDestroyAttackedBlockMulti_FFA3 = 712,
        PvpDestroyAttackedBlockMulti_FFA4 = 713,
        PvpDestroyAttackedBlockMulti_Team4 = 714,

        /// <summary>
        /// Combo, damage and effect entries for one index share the final digit, as in
        /// ComboDataCombo02 = 802, ComboDataDamage02 = 812 and ComboDataEffectType02 = 822.
        /// </summary>
        ComboDataCount = 799,
        ComboDataCombo00 = 800,
        ComboDataCombo01 = 801,
        ComboDataCombo02 = 802,
        ComboDataCombo03 = 803,
        ComboDataCombo04 = 804,
        ComboDataCombo05 = 805,

        ComboDataDamage00 = 810,
        ComboDataDamage01 = 811,
        ComboDataDamage02 = 812,
        ComboDataDamage03 = 813,
        ComboDataDamage04 = 814,
        ComboDataDamage05 = 815,

        ComboDataEffectType00 = 820,
        ComboDataEffectType01 = 821,
        ComboDataEffectType02 = 822,
        ComboDataEffectType03 = 823,
        ComboDataEffectType04 = 824,
        ComboDataEffectType05 = 825,



        // 스킬 카드 최대 레벨
        SkillLvMax_Normal = 1000,
        /// <summary>
        /// SkillGradeInfo.Init reads SkillLvMax_Normal + grade, so Normal, Rare and Epic must stay
        /// at consecutive numbers in grade order; grade 2 resolves to 1002, SkillLvMax_Epic.
        /// </summary>
        SkillLvMax_Rare = 1001,
        SkillLvMax_Epic = 1002,

        // 레벨별 카드 구성
        SkillCount_Lv1_Normal = 1010,
        /// <summary>
        /// Each grade's count keys start at a multiple of ten (1010, 1020, 1030, 1040) and continue
        /// with one key per level. Init reads them as Lv1 key + level offset, so Rare with max
        /// level 4 reads 1020 to 1023.
        /// </summary>
        SkillCount_Lv2_Normal = 1011,
        SkillCount_Lv3_Normal = 1012,
        SkillCount_Lv4_Normal = 1013,
        SkillCount_Lv5_Normal = 1014,

        SkillCount_Lv1_Rare = 1020,
        SkillCount_Lv2_Rare = 1021,
        SkillCount_Lv3_Rare = 1022,
        SkillCount_Lv4_Rare = 1023,

        SkillCount_Lv1_Epic = 1030,
        SkillCount_Lv2_Epic = 1031,
        SkillCount_Lv3_Epic = 1032,

        SkillCount_Lv1_Legend = 1040,
        SkillCount_Lv2_Legend = 1041,

        
        /// <summary>
        /// Indexed by grade like SkillLvMax: Init reads SkillCardToCoin_Normal + grade, so grade 1
        /// resolves to 1051.
        /// </summary>
        SkillCardToCoin_Normal = 1050,
        SkillCardToCoin_Rare = 1051,
        SkillCardToCoin_Epic = 1052,

        /// <summary>
        /// Level-up prices use the same per-grade decades, one key per target level, starting at
        /// 1060, 1070 and 1080.
        /// </summary>
        SkillCardLevelUpPrice_ToLv1_Normal = 1060,
        SkillCardLevelUpPrice_ToLv2_Normal = 1061,
        SkillCardLevelUpPrice_ToLv3_Normal = 1062,
        SkillCardLevelUpPrice_ToLv4_Normal = 1063,
        SkillCardLevelUpPrice_ToLv5_Normal = 1064,

        SkillCardLevelUpPrice_ToLv1_Rare = 1070,
        SkillCardLevelUpPrice_ToLv2_Rare = 1071,
        SkillCardLevelUpPrice_ToLv3_Rare = 1072,
        SkillCardLevelUpPrice_ToLv4_Rare = 1073,

        SkillCardLevelUpPrice_ToLv1_Epic = 1080,
        SkillCardLevelUpPrice_ToLv2_Epic = 1081,
        SkillCardLevelUpPrice_ToLv3_Epic = 1082,
    }

    /// <summary>
    /// Label stored with the numeric key; within this class only ToString reads it.
    /// </summary>
    public string name;
    /// <summary>
    /// Both wrappers start at zero, so key and value read 0 until assigned.
    /// </summary>
    private SecInt m_key = new SecInt(0);
    private SecFloat m_value = new SecFloat(0);

    public int key
    {
        get { return m_key.Data; }
        set { m_key.Data = value; }
    }
    public float value
    {
        get { return m_value.Data; }
        set { m_value.Data = value; }
    }

    /// <summary>
    /// For key 14, name BlockSize and value 1.5 this returns [CSVSystemValue: key=14,
    /// name=BlockSize, value=1.5].
    /// </summary>
    public override string ToString()
    {
        return string.Format("[CSVSystemValue: key={0}, name={1}, value={2}]", key, name, value);
    }
}
