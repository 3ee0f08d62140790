/*
 * Holds per-slot-type battle settings behind a lazily created singleton: the first Inst access
 * runs LoadSettingValue, which copies two integers per slot type from the CSV system table.
 * Callers use it to get the seat order of other players, the discount for destroying attacked
 * blocks, the start-delay percent for attacked blocks and the team colour. Several lookups index
 * by the current GameStage slot type, so that must be set before they are called.
 */
using UnityEngine;

public class GameSlotType {

    /// <summary>
    /// Player count per SlotType, indexed by its value; Team4 also holds 4.
    /// </summary>
    public static int[] SlotCount = new int[] { 1, 2, 3, 4, 4 };

    // 게임 배틀 시 실제로 쓰이는 slot
    public enum SlotType {
        None = -1,

        FFA1 = 0,
        FFA2,
        FFA3,
        FFA4,
        Team4,
        
        Max,
    }

    // 튜토리얼 스테이지에서 쓰이는 slot - slotJoinLimitCount를 분리하기 위해서
    public const int StagePVPTableSlotType_Tutorial01 = 100;
    public const int StagePVPTableSlotType_Tutorial02 = 101;

    /// <summary>
    /// Indexed by SlotType value, like SlotCount; the four-player modes get 36 and the others 20.
    /// </summary>
    public static float[] SlotChangeAIWaitTime = new float[] { 20f, 20f, 20f, 36f, 36f };

    // 처음 Inst 접근 시 생성하고 Inst 로만 접근.
    private static GameSlotType m_inst = null;
    private GameSlotType() {
        LoadSettingValue();
    }
    public static GameSlotType Inst {
        get {
            if(m_inst == null) {
                m_inst = new GameSlotType();
            }

            return m_inst;
        }
    }

    // 나, 다른 사람 SlotIdx 순서
    private int[] GameOtherSlotIdx_FFA1 = new int[] { 1, 0, 2 };
    private int[] GameOtherSlotIdx_FFA2 = new int[] { 1, 0, 2 };
    private int[] GameOtherSlotIdx_FFA3 = new int[] { 0, 1, 2 };
    private int[] GameOtherSlotIdx_FFA4 = new int[] { 0, 1, 2 };
    private int[] GameOtherSlotIdx_Team4_MyTeamIdx_0 = new int[] { 2, 0, 1 };
    private int[] GameOtherSlotIdx_Team4_MyTeamIdx_1 = new int[] { 0, 1, 2 };

    /// <summary>
    /// Returns one of the shared fields itself, so callers must not change it; None or Max gives
    /// null.
    /// </summary>
    public int[] GetGameOtherSlotIdx(GameSlotType.SlotType slotType, int mySelfTeamIdx) {
        switch(slotType) {
            case SlotType.FFA1:
                return GameOtherSlotIdx_FFA1;
            case SlotType.FFA2:
                return GameOtherSlotIdx_FFA2;
            case SlotType.FFA3:
                return GameOtherSlotIdx_FFA3;
            case SlotType.FFA4:
                return GameOtherSlotIdx_FFA4;
            case SlotType.Team4: {
                    if(mySelfTeamIdx == 0) return GameOtherSlotIdx_Team4_MyTeamIdx_0;
                    return GameOtherSlotIdx_Team4_MyTeamIdx_1;
            }
        }
        
        return null;
    }

    // Shot 후 AttackedBlockList Ball 출발 시간 100분률. 
    int[] m_attackedBlockInitDurationPercent = new int[(int)SlotType.Max];

    // 파괴한 AttackedCount 의 ( 2 / 20 ) 할인
    int[] m_destroyAttackedBlockMulti = new int[(int)SlotType.Max];

    private void LoadSettingValue() {
        // palette 에 slot 별로 스테이지 값을 넣지 않을 거라면 어느 값을 가져와도 괜찮다. 
        for(int i = 0; i < (int)SlotType.Max; ++i) {
            // Relies on the CSV keys for FFA1 onward being consecutive in SlotType order, so key
            // FFA1 + i matches slot i.
            m_attackedBlockInitDurationPercent[i] = (int)CSVManager.Inst.GetSystemValue(CSVSystemValue.Key.PvpBoxAttackedDurationPercent_FFA1 + i);
        }

        // palette 에 slot 별로 스테이지 값을 넣지 않을 거라면 어느 값을 가져와도 괜찮다. 
        for(int i = 0; i < (int)SlotType.Max; ++i) {
            m_destroyAttackedBlockMulti[i] = (int)CSVManager.Inst.GetSystemValue(CSVSystemValue.Key.PvpDestroyAttackedBlockMulti_FFA1 + i);
        }
    }

    //----------------------------------------------------------------------------
    //----------------------------------------------------------------------------
    // GameSlotType.SlotType 에 따라 다른 AttackedBlock 개수 처리
    public int GetAttackedBlockCountByCombo(GameSlotType.SlotType slotType, int combo) {
        return CSVManager.Inst.GetComboToBlockCount(slotType, combo);
    }

    public Vector2 GetDiscountForDestroyAttackedBlock(int attackedCount, int attackAllCount) {
        return GetDiscountForDestroyAttackedBlock(GameStage.Inst.slotType, attackedCount, attackAllCount);
    }

    private Vector2 GetDiscountForDestroyAttackedBlock(GameSlotType.SlotType slotType, int attackedCount, int attackAllCount) {
        Vector2 ret = Vector2.zero;
        int multi = m_destroyAttackedBlockMulti[(int)slotType];
        // A zero multiplier would divide by zero below, so it is logged and treated as 1.
        if(multi == 0) {
            Debug.LogError("[GameSession] Error m_destroyAttackedBlockMulti, Multi=0 SlotType : " + slotType);
            multi = 1;
        }

        // Worked example with multi 10: 25 attacked gives ceil(2.5) = 3 discount; if
        // attackAllCount is 5 the result is (25, 3), but if it is 2 the result is capped to (20,
        // 2).
        int discountCount = Mathf.CeilToInt(1f * attackedCount / multi);

        if(attackAllCount >= discountCount) {
            ret.x = attackedCount;
            ret.y = discountCount;
        } else {
            ret.x = attackAllCount * multi;
            ret.y = attackAllCount;
        }

        return ret;
    }

    public int GetAttackedBlockInitDurationPercent() {
        return m_attackedBlockInitDurationPercent[(int)GameStage.Inst.slotType];
    }

    //----------------------------------------------------------------------------
    //----------------------------------------------------------------------------
    // SlotType 에 따라 FFA 이면 grayScale 적용안시키기위해
    public Color GetTeamColor(GameSlotType.SlotType slotType, int teamIdx) {
        if(slotType == SlotType.Team4) {
            // Only Team4 uses per-team colours; teamIdx must be a valid index into teamColor.
            return ColorManager.Inst.teamColor[teamIdx];
        } else {
            return ColorManager.Inst.FFAColor;
        }
    }
}
