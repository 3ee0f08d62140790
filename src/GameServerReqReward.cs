/*
 * Claims an attendance or quest reward from the server and applies the reply to local user data.
 * Init stores the requested reward type and sends it with three extra integers. OnPacket reads the
 * reply in one fixed sequence: a timestamp and type-specific fields, which also pick the item
 * category, pack icon and icon images from CSV tables, then coin, cash, free-pack and skill-card
 * amounts. Grants are written into UserData and popups are queued. The data is then saved locally
 * and to the server before success is set. Error codes show a notice and report failure.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameServerReqReward : GameServerJob
{
    #region Params
    /// <summary>
    /// The reward type requested in Init; it is kept so the type in the reply can be compared
    /// against it.
    /// </summary>
    Const.RewardType m_rewardType = Const.RewardType.Reward_None;
    #endregion


    #region OVERRIDE
    /// <summary>
    /// GameServerReqReward 초기화
    /// </summary>
    /// <param name="param00">param00 : Const.RewardType rewardType</param>
    /// <param name="param01"></param>
    /// <param name="param02"></param>
    /// <param name="param03"></param>
    public override void Init(int param00 = 0, int param01 = 0, int param02 = 0, int param03 = 0)
    {
        base.Init(param00, param01, param02, param03);

        // param00 carries the reward type as an int, while param01 to param03 are forwarded to the
        // server unchanged.
        m_rewardType = (Const.RewardType)(param00);

        GameServerManager.Inst.SendReqReward(m_rewardType, param01, param02, param03);
    }

    public override void OnPacket(ReceivePacket packet)
    {
        enGeneralServerPacket type = packet.packetType;
        switch (type)
        {
            case enGeneralServerPacket.ksResReward:
                {
                    // The first byte is a result code. The remaining fields are read only in the
                    // success branch, in the order the decode calls below consume them.
                    ErrRetCode result = (ErrRetCode)packet.Decode1();
                    switch (result)
                    {
                        case ErrRetCode.kSuccess:
                            {
                                // These defaults remain when the reply type matches neither case.
                                // The popups then receive no log category, pack type, icon or
                                // images.
                                int timestamp = 0;
                                Const.LogCoin coinLog = Const.LogCoin.None;
                                Const.LogCash cashLog = Const.LogCash.None;

                                Const.ItemCategory itemCategory = Const.ItemCategory.None;
                                Const.SkillPackType packType = Const.SkillPackType.None;
                                Const.SkillPackIcon packIcon = Const.SkillPackIcon.None;
                                string nameIconImage = string.Empty;
                                string nameIconGlowImage = string.Empty;
                                #region 수령 차등 data 파파싱
                                // Each decode consumes the next field of the packet, so reading
                                // one out of order would shift every later value.
                                timestamp = (int)packet.Decode4();

                                Const.RewardType replyRewardType = (Const.RewardType)packet.Decode1();
                                // A mismatch is only logged; processing continues with the type
                                // the server sent.
                                if (m_rewardType != replyRewardType)
                                {
                                    Debug.LogError(string.Format("[GameServerReqReward] Invalid RewardType {0}/{1}", m_rewardType, replyRewardType));
                                }
                                switch (replyRewardType)
                                {
                                    case Const.RewardType.Reward_Attend:
                                        coinLog = Const.LogCoin.GetAttendReward;
                                        cashLog = Const.LogCash.GetAttendReward;
                                        packType = Const.SkillPackType.RewardByAttend;
                                        {
                                            int start = (int)packet.Decode4();
                                            int end = (int)packet.Decode4();
                                            int last = (int)packet.Decode4();
                                            // The reward count is stored in attendData and also
                                            // selects the CSV row used for the popup below.
                                            int rewardCount = packet.Decode2();

                                            #region Update UserEvent.attendData
                                            UserData.Inst.userEvent.attendData.startDate = start;
                                            UserData.Inst.userEvent.attendData.endDate = end;
                                            UserData.Inst.userEvent.attendData.lastDate = last;
                                            UserData.Inst.userEvent.attendData.rewardCount = rewardCount;
                                            #endregion

                                            // CSV rows are zero-based while the count is
                                            // one-based, so a count of 3 reads attendInfo[2]. A
                                            // count past the end of the table gives a null row,
                                            // and category, icon and images keep their defaults.
                                            int index = (rewardCount - 1);
                                            CSVAttendInfo csvAttendInfo = index < CSVManager.Inst.attendInfo.Count ? CSVManager.Inst.attendInfo[index] : null;
                                            if (csvAttendInfo != null)
                                            {
                                                itemCategory = (Const.ItemCategory)csvAttendInfo.itemCategory;
                                                // Skill packs take their icon from itemIndex,
                                                // premium packs always get the Free icon, and power
                                                // or item-box rewards supply their own icon images.
                                                // Other categories set only itemCategory.
                                                if (csvAttendInfo.itemCategory == (int)Const.ItemCategory.SkillPack)
                                                {
                                                    packIcon = (Const.SkillPackIcon)csvAttendInfo.itemIndex;
                                                }
                                                else if (csvAttendInfo.itemCategory == (int)Const.ItemCategory.PremiumPack)
                                                {
                                                    packIcon = Const.SkillPackIcon.Free;
                                                }
                                                else if (csvAttendInfo.itemCategory == (int)Const.ItemCategory.Power ||
                                                            csvAttendInfo.itemCategory == (int)Const.ItemCategory.Itembox)
                                                {
                                                    nameIconImage = csvAttendInfo.iconName;
                                                    nameIconGlowImage = csvAttendInfo.iconGlowName;
                                                }
                                            }
                                        }
                                        break;
                                    case Const.RewardType.Reward_Quest:
                                        coinLog = Const.LogCoin.GetQuestReward;
                                        cashLog = Const.LogCash.GetQuestReward;
                                        packType = Const.SkillPackType.RewardByQuest;
                                        {
                                            // index locates the user's quest entry, while questId
                                            // looks up the CSV row; they are read as separate
                                            // fields.
                                            int index = packet.Decode1();
                                            int questId = packet.Decode1();
                                            int date = (int)packet.Decode4();

                                            // The rewarded flag is set only when the reply's date
                                            // equals today's date, so a reply for another day
                                            // leaves today's quest entries as they are.
                                            if (UserData.Inst.dynamic.todayDate == date)
                                            {
                                                // 쿼스트 보상 상태 Update.
                                                QuestData data = UserData.Inst.userEvent.GetQuest(index);
                                                data.isRewardedByServer = true;
                                            }

                                            CSVQuestInfo csvQuestInfo = null;
                                            // Unlike attendance, quest rewards have no
                                            // premium-pack branch, so a premium pack here keeps
                                            // the None icon.
                                            if (CSVManager.Inst.questInfo.TryGetValue(questId, out csvQuestInfo))
                                            {
                                                itemCategory = (Const.ItemCategory)csvQuestInfo.itemCategory;
                                                if (csvQuestInfo.itemCategory == (int)Const.ItemCategory.SkillPack)
                                                {
                                                    packIcon = (Const.SkillPackIcon)csvQuestInfo.itemIndex;
                                                }
                                                else if (csvQuestInfo.itemCategory == (int)Const.ItemCategory.Power ||
                                                            csvQuestInfo.itemCategory == (int)Const.ItemCategory.Itembox)
                                                {
                                                    nameIconImage = csvQuestInfo.iconName;
                                                    nameIconGlowImage = csvQuestInfo.iconGlowName;
                                                }
                                            }
                                        }
                                        break;
                                    default:
                                        // An unknown type is only logged. The currency and card
                                        // fields are still read below, using the default log
                                        // categories.
                                        Debug.LogError(string.Format("[GameServerReqReward] Invalid RewardType {0}", replyRewardType));
                                        break;
                                }
                                #endregion

                                #region 재화 보상 처리
                                // Currency amounts come after the type-specific block for every
                                // reward type.
                                int coin = (int)packet.Decode4();
                                int cash = (int)packet.Decode4();
                                int freePack = packet.Decode2();

                                List<CardPackResultData> resultList = new List<CardPackResultData>();
                                // The card count is a single byte read once, when the loop starts;
                                // each entry then carries four fields.
                                for (int i = 0, count = packet.Decode1(); i < count; i++)
                                {
                                    int skillId = packet.Decode2();
                                    int resultCount = packet.Decode2();
                                    int addCoin = packet.Decode2();
                                    int stamina = (int)packet.Decode4();


                                    CSVSkillInfo csvSkillInfo;
                                    // An unknown skill id is logged and skipped after its four
                                    // fields have been read, so the entries that follow stay
                                    // aligned.
                                    if (!CSVManager.Inst.skillInfo.TryGetValue(skillId, out csvSkillInfo))
                                    {
                                        Debug.LogError(string.Format("[SkillPackGacha] Invalid SkillId({0})", skillId));
                                        continue;
                                    }

                                    // isNew is checked before any card from this reply is added to
                                    // the inventory, so it reflects the inventory as it stood
                                    // before the reward.
                                    bool isNew = UserData.Inst.inven.GetSkillData(skillId) == null;
                                    resultList.Add(new CardPackResultData(csvSkillInfo, resultCount, addCoin, isNew, stamina));

                                    Debug.LogWarning(string.Format("[SkillPackGacha] Idx:{0} SkillId:{1} ResultCount:{2}", i, skillId, resultCount));
                                }

                                // The list is reordered through BaseShuffle before it is applied
                                // and shown, so the display order can differ from the packet
                                // order.
                                BaseShuffle.ShuffleList<CardPackResultData>(resultList);
                                #endregion

                                #region 보상 수령
                                // The modified flag is captured before any change so that a
                                // difference after saving can be logged below.
                                bool checkModify = UserData.Inst.isModified;

                                // Takes the server's timestamp before the currency and card
                                // changes are applied.
                                UserData.Inst.timestamp = timestamp;

                                // Coin and cash each queue their own popup, and both reuse the
                                // icon images chosen above.
                                if (coin > 0)
                                {
                                    // Update UserData
                                    UserData.Inst.UpdateCoinByServer(coin, coinLog);
                                    // Add Popup
                                    PopupManager.Inst.AddPopup(new RewardItemParam(PopupManager.PopupType.RewardItemPopup, coin, false, nameIconImage, nameIconGlowImage));
                                }

                                if (cash > 0)
                                {
                                    // Update UserData
                                    UserData.Inst.UpdateCashByServer(cash, cashLog);
                                    // Add Popup
                                    PopupManager.Inst.AddPopup(new RewardItemParam(PopupManager.PopupType.RewardItemPopup, cash, true, nameIconImage, nameIconGlowImage));
                                }

                                // Free packs get a text notice, formatted with the count, instead
                                // of a reward popup.
                                if (freePack > 0)
                                {
                                    UserData.Inst.UpdateFreePremiumPack(freePack);

                                    string freePackMessage = string.Format(ExLocalization.Instance.GetString(Const.StringKey(180)), freePack); //"무료팩 {0}개 지급 되었습니다."
                                    PopupManager.Inst.AddNoticeSimpleText(Notice.Type.Ok, freePackMessage);
                                }

                                if (resultList.Count > 0)
                                {
                                    // 카드 팩 가챠의 결과 처리.
                                    // 서버에서와 동일한 형태로 구성하지 못한 관계로 SetSuccess 이전에 순회하여 UserData 에 반영
                                    for (int i = 0; i < resultList.Count; i++)
                                    {
                                        CardPackResultData data = resultList[i];
                                        // The inventory receives addCount while the quest counter
                                        // below receives resultCount; both come from the same
                                        // result entry.
                                        UserData.Inst.PurchaseSkillByServer(data.csv, data.addCount);
                                        if (data.addCoin > 0)
                                        {
                                            // Coin included with a card is granted separately from
                                            // the reward's own coin and logged as a card change.
                                            UserData.Inst.UpdateCoinByServer(data.addCoin, Const.LogCoin.GetChangeCard);
                                        }

                                        // 퀘스트 : Const.QuestType.SkillCardGet(스킬 카드 획득)
                                        UserData.Inst.AddQuest(Const.QuestType.SkillCardGet, data.resultCount, data.csv.skillType, data.csv.grade);
                                    }

                                    // A single-skill reward shows only the last card of the
                                    // shuffled list. Any other category opens the card-pack result
                                    // popup with the whole list and the shop page.
                                    if (itemCategory == Const.ItemCategory.Skill)
                                    {
                                        PopupManager.Inst.AddPopup(new GetSkillCardParam(PopupManager.PopupType.GetSkillCardPopup, resultList[resultList.Count - 1]));
                                    }
                                    else
                                    {
                                        PageShop shop = (PageShop)LobbyStage.Inst.pageList.pageList[(int)LobbyPageList.PageIndex.Shop];
                                        PopupManager.Inst.AddPopup(new CardPackResultParam(PopupManager.PopupType.CardPackResult, resultList, packType, packIcon, shop));
                                    }
                                }
                                #endregion

                                // Saving happens only after every currency, pack and card change
                                // above, first locally and then to the server.
                                UserData.Inst.Save();
                                UserData.Inst.SaveToServer();

                                if (checkModify != UserData.Inst.isModified)
                                {
                                    Debug.LogError(string.Format("[SkillPackGacha] Check Modified {0} != {1}", checkModify, UserData.Inst.isModified));
                                }

                                SetSuccess(true);
                            }
                            break;
                        // A timestamp error returns the user to login, while the save and price
                        // errors below use the callback that also resets.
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
                        // Unknown codes show the text for key 258 formatted with the numeric code,
                        // and no login callback is attached.
                        default:
                            string message = string.Format(ExLocalization.Instance.GetString(Const.StringKey(258)), (int)result);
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
