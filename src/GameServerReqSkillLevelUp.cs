/*
 * Asks the server to raise one skill's level and applies the confirmed result locally. Init sends
 * the skill id from param00. On success OnPacket reads a timestamp, the coin spent, the skill id
 * and the target level. It then deducts the coin, upgrades the skill in the inventory and saves
 * locally. Error codes show a notice, and every one of them leads back to login.
 */
using System;
using UnityEngine;

/// <summary>
/// 1. 스킬 레벨 업
/// </summary>
public class GameServerReqSkillLevelUp : GameServerJob
{
    #region OVERRIDE
    /// <summary>
    /// GameServerReqSkillLevelUp 초기화
    /// </summary>
    /// <param name="param00">param00 : int skillId</param>
    /// <param name="param01"></param>
    /// <param name="param02"></param>
    /// <param name="param03"></param>
    public override void Init(int param00 = 0, int param01 = 0, int param02 = 0, int param03 = 0)
    {
        base.Init(param00, param01, param02, param03);

        // The skill id is passed straight through from param00; the other parameters are not sent.
        GameServerManager.Inst.SendReqSkillLevelUp(param00);
    }

    public override void OnPacket(ReceivePacket packet)
    {
        enGeneralServerPacket type = packet.packetType;
        switch (type)
        {
            case enGeneralServerPacket.ksResSkillLevelUp:
                {
                    // Fields after the result code are present only on success, and they must be
                    // read in this order.
                    ErrRetCode result = (ErrRetCode)packet.Decode1();
                    switch (result)
                    {
                        case ErrRetCode.kSuccess:
                            {
                                int timestamp = (int)packet.Decode4();
                                int useCoin = (int)packet.Decode4();
                                int skillId = packet.Decode2();
                                int toLevel = packet.Decode1();

                                bool checkModify = UserData.Inst.isModified;

                                UserData.Inst.timestamp = timestamp;

                                if (useCoin > 0)
                                {
                                    // The coin cost arrives as a positive number and is negated
                                    // here to make a deduction.
                                    UserData.Inst.UpdateCoinByServer(-useCoin, Const.LogCoin.UseSkillUpgrade);
                                }

                                // 레벨 업 적용
                                UserData.Inst.inven.UpgradeSkill(skillId);

                                SkillData data = UserData.Inst.inven.GetSkillData(skillId);
                                // For example, a skill that moves from level 2 to 3 must report 3
                                // here; any mismatch is only logged, and the job still succeeds.
                                if (data.level != toLevel)
                                {
                                    Debug.LogError(string.Format("[UserSkill] Server LevelUp is OK! but toLevel is Error({0}/{1})", toLevel, data.level));
                                }

                                UserData.Inst.Save();
                                // Only a local save is made here; there is no SaveToServer call,
                                // unlike the gacha and reward jobs.
                                if (checkModify != UserData.Inst.isModified)
                                {
                                    Debug.LogError(string.Format("[SkillPackGacha] Check Modified {0} != {1}", checkModify, UserData.Inst.isModified));
                                }
                                SetSuccess(true);
                            }
                            break;
                        case ErrRetCode.kErrTimeStamp:
                            // 타임스템프 에러
                            PopupManager.Inst.AddNoticeSimple(
                                        Notice.Type.Ok,
                                        Const.StringKey(98),
                                        new Popup.Callback(StageManager.Inst.CallbackGotoLogin));
                            SetSuccess(false);
                            break;
                        case ErrRetCode.kErrQuerySave:
                            // 재화 수정불가( 요청한 카드 레벨 업 필요한 소모 재화의 부족 or 이미 소모한 재화로 갱신)
                            PopupManager.Inst.AddNoticeSimple(
                                    Notice.Type.Ok,
                                    Const.StringKey(98),
                                    new Popup.Callback(StageManager.Inst.CallbackResetAndGotoLogin));
                            SetSuccess(false);
                            break;                        
                        case ErrRetCode.kErrPriceSmall:
                            // 재화 체크
                            PopupManager.Inst.AddNoticeSimple(
                                    Notice.Type.Ok,
                                    Const.StringKey(98),
                                    new Popup.Callback(StageManager.Inst.CallbackResetAndGotoLogin));
                            SetSuccess(false);
                            break;
                        // Unknown codes format the text for key 98 with the numeric code and,
                        // unlike the reward job, also return the user to login.
                        default:
                            string message = string.Format(ExLocalization.Instance.GetString(Const.StringKey(98)), (int)result);
                            PopupManager.Inst.AddNoticeSimpleText(Notice.Type.Ok, message, new Popup.Callback(StageManager.Inst.CallbackGotoLogin));
                            SetSuccess(false);
                            break;
                    }
                }

                break;
        }
    }
    #endregion
}
