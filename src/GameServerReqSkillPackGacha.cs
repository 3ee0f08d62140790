/*
 * Buys a skill card pack from the server and applies the result locally. Init records the pack
 * type and a selection id, resets the result list, publishes itself through the static Inst and
 * sends the request. On success OnPacket reads the spent coin, cash and free packs, tutorial and
 * chapter rewards, and the card entries. It shuffles the cards, applies every change to UserData
 * and saves locally and to the server. Other code can then read the kept list through
 * Inst.resultList. Error codes show a notice and report failure.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameServerReqSkillPackGacha : GameServerJob
{
    /// <summary>
    /// Set on every Init, so it refers to the most recently initialized gacha job and stays null
    /// until the first one.
    /// </summary>
    static GameServerReqSkillPackGacha m_inst;

    #region Params
    int m_param = 0;
    Const.SkillPackType m_packType = Const.SkillPackType.None;
    #endregion

    #region Params
    /// <summary>
    /// Holds the cards from the last successful reply; it is emptied on Init and again before each
    /// decode.
    /// </summary>
    List<CardPackResultData> m_resultList = new List<CardPackResultData>();
    #endregion

    public static GameServerReqSkillPackGacha Inst { get { return m_inst; } }
    public List<CardPackResultData> resultList { get { return m_resultList; } }



    #region OVERRIDE
    /// <summary>
    /// GameServerReqSkillPackGacha 초기화
    /// </summary>
    /// <param name="param00">param00 : Const.SkillPackType packType</param>
    /// <param name="param01">param01: int selectId</param>
    /// <param name="param02"></param>
    /// <param name="param03"></param>
    public override void Init(int param00 = 0, int param01 = 0, int param02 = 0, int param03 = 0)
    {
        base.Init(param00, param01, param02, param03);
        m_inst = this;

        m_packType = (Const.SkillPackType)(param00);
        // param01 is sent to the server as the selection id for the pack.
        m_param = param01;
        m_resultList.Clear();

        GameServerManager.Inst.SendReqSkillPackGacha(m_packType, m_param);
    }

    public override void OnPacket(ReceivePacket packet)
    {
        enGeneralServerPacket type = packet.packetType;
        switch (type)
        {
            case enGeneralServerPacket.ksResSkillPackGacha:
                {
                    ErrRetCode result = (ErrRetCode)packet.Decode1();
                    switch (result)
                    {
                        case ErrRetCode.kSuccess:
                            {
                                int timestamp = (int)packet.Decode4();
                                int useCoin = (int)packet.Decode4();
                                int useCash = (int)packet.Decode4();
                                int useFree = packet.Decode2();
                                // A one-byte tutorial reward and a four-byte chapter reward are
                                // read before the card list, and they are applied only when
                                // positive.
                                int tutorialReward = packet.Decode1();
                                int chapterReward = (int)packet.Decode4();

                                m_resultList.Clear();
                                // The card count is a single byte, and each entry carries skill
                                // id, count, added coin and a four-byte stamina value.
                                for (int i = 0, count = packet.Decode1(); i < count; i++)
                                {
                                    int skillId = packet.Decode2();
                                    int resultCount = packet.Decode2();
                                    int addCoin = packet.Decode2();
                                    int stamina = (int)packet.Decode4();


                                    CSVSkillInfo csvSkillInfo;
                                    if (!CSVManager.Inst.skillInfo.TryGetValue(skillId, out csvSkillInfo))
                                    {
                                        Debug.LogError(string.Format("[SkillPackGacha] Invalid SkillId({0})", skillId));
                                        // The skipped entry's fields have already been read, so
                                        // the following entries stay aligned.
                                        continue;
                                    }

                                    // Checked before any card is added, so isNew reflects the
                                    // inventory as it stood before this purchase.
                                    bool isNew = UserData.Inst.inven.GetSkillData(skillId) == null;
                                    m_resultList.Add(new CardPackResultData(csvSkillInfo, resultCount, addCoin, isNew, stamina));

                                    Debug.LogWarning(string.Format("[SkillPackGacha] Idx:{0} SkillId:{1} ResultCount:{2}", i, skillId, resultCount));
                                }

                                // The list is reordered through BaseShuffle before it is applied,
                                // and it stays in that order for readers of resultList.
                                BaseShuffle.ShuffleList<CardPackResultData>(m_resultList);

                                bool checkModify = UserData.Inst.isModified;

                                UserData.Inst.timestamp = timestamp;

                                // 사용 재화
                                if (useCoin > 0)
                                {
                                    // Costs arrive as positive numbers and are negated here to
                                    // make deductions; zero costs are skipped.
                                    UserData.Inst.UpdateCoinByServer(-useCoin, Const.LogCoin.UseBuyCardPack);
                                }

                                if (useCash > 0)
                                {
                                    UserData.Inst.UpdateCashByServer(-useCash, Const.LogCash.UseBuyCardPack);
                                }

                                if (useFree > 0)
                                {
                                    UserData.Inst.UpdateFreePremiumPack(-useFree);
                                }

                                if (tutorialReward > 0)
                                {
                                    // Overwrites the stored tutorial reward value rather than
                                    // adding to it.
                                    UserData.Inst.dynamic.tutorialReward = tutorialReward;
                                }

                                if (chapterReward > 0)
                                {
                                    // Records the chapter number as rewarded; zero means no
                                    // chapter.
                                    UserData.Inst.stageReward.AddRewardedChapter(chapterReward);
                                }

                                // 카드 팩 가챠의 결과 처리.
                                // 서버에서와 동일한 형태로 구성하지 못한 관계로 SetSuccess 이전에 순회하여 UserData 에 반영
                                for (int i = 0; i < resultList.Count; i++)
                                {
                                    CardPackResultData data = resultList[i];
                                    // The inventory receives addCount while the quest counter
                                    // receives resultCount.
                                    UserData.Inst.PurchaseSkillByServer(data.csv, data.addCount);
                                    if (data.addCoin > 0)
                                    {
                                        UserData.Inst.UpdateCoinByServer(data.addCoin, Const.LogCoin.GetChangeCard);
                                    }

                                    // 퀘스트 : Const.QuestType.SkillCardGet(스킬 카드 획득)
                                    UserData.Inst.AddQuest(Const.QuestType.SkillCardGet, data.resultCount, data.csv.skillType, data.csv.grade);
                                }

                                // Everything is saved locally and to the server before success is
                                // set, so listeners that react to success see the updated data.
                                UserData.Inst.Save();
                                UserData.Inst.SaveToServer();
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
                            // 재화 수정불가( 요청한 카드 팩의 소모재화의 부족 or 이미 소모한 재화로 갱신)
                            PopupManager.Inst.AddNoticeSimple(
                                    Notice.Type.Ok,
                                    Const.StringKey(98),
                                    new Popup.Callback(StageManager.Inst.CallbackResetAndGotoLogin));
                            SetSuccess(false);
                            break;
                        case ErrRetCode.kErrPriceSmall:
                            PopupManager.Inst.AddNoticeSimple(
                                    Notice.Type.Ok,
                                    Const.StringKey(98),
                                    new Popup.Callback(StageManager.Inst.CallbackResetAndGotoLogin));
                            SetSuccess(false);
                            break;
                        default:
                            // Unknown codes show the text for key 178 formatted with the numeric
                            // code, and no login callback is attached.
                            string message = string.Format(ExLocalization.Instance.GetString(Const.StringKey(178)), (int)result);
                            PopupManager.Inst.AddNoticeSimpleText(Notice.Type.Ok, message);
                            SetSuccess(false);
                            break;
                    }
                }

                break;
        }
    }
    #endregion
}
