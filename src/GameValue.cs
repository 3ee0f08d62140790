using UnityEngine;

public class GameValue {

    public const int BBTAN_BLOCK_COUNT_X = 7;
    public const int BBTAN_BLOCK_COUNT_Y = 9;

    public const int BBTAN_BLOCK_X_SIZE = 115;
    public const int BBTAN_BLOCK_Y_SIZE = 115;

    public const float BBTAN_BLOCK_X_START = 8.5f;
    public const float BBTAN_BLOCK_Y_START = 8.5f;

    public const int BBTAN_BLOCK_X_EMPTY = 7;
    public const int BBTAN_BLOCK_Y_EMPTY = 7;

    /// <summary>
    /// The cell pitch is the block size plus the gap: 115 + 7 = 122.
    /// </summary>
    public const int BBTAN_BLOCK_WIDTH = 122;
    public const int BBTAN_BLOCK_HEIGHT = 122;

    public const float BBTAN_MAP_WIDTH = 864f;
    public const float BBTAN_MAP_HEIGHT = 1108f;

    public const int GameSessionUserMin = 1;
    public const int GameSessionUserMax = 4;

    public const int GameWinRank = 1;
    public const int GameTeamLoseRank = 2;

    /// <summary>
    /// These are upper bounds per step and must stay in ascending order for the search below.
    /// </summary>
    public static int[] ComboGaugeStep = new int[] { 0, 10, 20 };
    public static int ComboGaugeStepMax {
        get { return ComboGaugeStep.Length; }
    }

    // 현 combo 가 몇 step 인지 찾아 리턴한다.
    public static int GetComboGaugeStep(int count) {
        // Returns the first step whose bound is at least count. For example, 0 gives 0, 1..10 give
        // 1, 11..20 give 2, and anything above 20 gives 3 (ComboGaugeStepMax).
        for(int i = 0;i < ComboGaugeStepMax; ++i) {
            if(count <= ComboGaugeStep[i]) return i;
        }
        return ComboGaugeStepMax;
    }

    public const int ComboGaugeMax = 50;

    /// 라운드 종료시 셔터 연출 관련
    public const float GameLoseCloseShutterWaitTime = 0.3f;       // 셔터 내려오기 전 시간.
    public const float GameLoseCloseShutterEffectTime = 0.25f;    // 셔터 내려오는 시간
    public const float GameLoseCloseLastTimeScale = 0.33f;        // 최후2인 타임 스케일
    public const float GameLoseCloseLastLoseArrowWaitTime = 0.5f; // 최후2인 나에게 온 화살표 피격 후 연출

    public const float GameWinLoseAfterCloseShutterWaitTime = 0.5f; // 셔터 내려 온 이후 승, 패 연출
}
