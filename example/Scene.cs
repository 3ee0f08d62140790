/*
 * Builds in code the whole object tree of a single Unity scene: named manager objects, their
 * serialized fields, and the prefab templates they clone. Build makes an inactive holder first,
 * then calls each manager builder in a fixed order. Each manager builder deactivates its object,
 * adds the component, fills its fields through nested builders, and only then activates it, so
 * Awake sees a complete object. Every template is parented under the shared holder through the
 * helpers at the end (Prefab, Child, Children, Add, Label), which each create one named child with
 * a reset local transform. Block templates are also registered with EngineHost under a Prefabs/
 * path.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
	/// <summary>
	/// Builds the game's only scene (build index 0) as the editor would have saved it: the manager
	/// objects the scripts find by name, their inspector fields, and the prefabs they instantiate.
	/// Prefabs live under the inactive "Prefabs" object, so they are never found, updated or woken;
	/// copies of them are active as usual. Tests call Build() and then EngineHost.Step.
	/// Each prefab has its own small builder below; extend a popup's prefab in its method.
	/// </summary>
	public static class Scene
	{
		/// <summary>
		/// The inactive holder for the current Build. It is null until Build runs and is replaced
		/// by a fresh holder on every Build.
		/// </summary>
		static GameObject s_prefabs;

		public static void Build()
		{
			// Hands this method itself to SceneManager as the builder for build index 0, before
			// any object exists.
			SceneManager.RegisterScene(0, Build);

			// Must exist before any Prefab() call below. Every template builder parents into
			// s_prefabs, and Child dereferences its parent, so a null holder throws.
			s_prefabs = new GameObject("Prefabs");
			// Switched off while still empty, so anything later added beneath it is inactive in
			// the hierarchy whatever its own active flag says.
			s_prefabs.SetActive(false);

			// Active root for the UI managers. Children made under it start active, so each
			// manager builder switches its own object off before adding components.
			GameObject uiRoot = new GameObject("UI Root");

			// These three components go on active objects, so each Awake runs inside AddComponent.
			// Nothing is assigned to them afterwards, so there is nothing to fill first.
			BuildSystemManager();
			BuildUserData();
			BuildGameServerManager();
			BuildSoundManager();
			BuildFadeInOutManager(uiRoot);
			BuildPopupManager(uiRoot);
			// StageManager comes last. Its builder also creates the camera at the scene root,
			// outside UI Root.
			BuildStageManager(uiRoot);
		}

		#region managers

		static void BuildSystemManager()
		{
			new GameObject("SystemManager").AddComponent<SystemManager>();
		}

		static void BuildUserData()
		{
			new GameObject("UserData").AddComponent<UserData>();
		}

		static void BuildGameServerManager()
		{
			new GameObject("GameServerManager").AddComponent<GameServerManager>();
		}

		static void BuildSoundManager()
		{
			GameObject go = new GameObject("SoundManager");
			// Switched off before AddComponent so SoundManager's Awake waits until every field
			// below is assigned.
			go.SetActive(false);
			SoundManager sm = go.AddComponent<SoundManager>();
			// Audio is an empty child of the manager. The template itself lives under the inactive
			// holder, not here.
			sm.m_parentAudio = Child(go, "Audio");
			sm.m_prefabAudio = BuildAudioPrefab();
			// The clips the inspector holds directly (not in the SoundInfo table): blank assets.
			sm.m_audioLogo = new AudioClip { name = "Logo" };
			sm.m_volumnLogo = 1.0f;
			sm.m_audioSfxCount = 8;
			sm.m_audioHitCount = 8;
			// Sized by the Max value so every SoundHitType below Max has a slot. Only BBTAN and
			// Ver1_00 get clips; every other slot stays null.
			sm.m_blockHit = new AudioClip[(int)SoundManager.SoundHitType.Max];
			sm.m_blockHit[(int)SoundManager.SoundHitType.BBTAN] = new AudioClip { name = "BlockHit_BBTAN" };
			sm.m_blockHit[(int)SoundManager.SoundHitType.Ver1_00] = new AudioClip { name = "BlockHit_Ver1_00" };
			// Activation runs SoundManager's Awake now, with all the fields above already in
			// place.
			go.SetActive(true);
		}

		/// <summary>
		/// A single object carrying both an AudioSource and WaitAndCallback, kept inactive under
		/// the holder.
		/// </summary>
		static GameObject BuildAudioPrefab()
		{
			GameObject go = Prefab("Audio");
			go.AddComponent<AudioSource>();
			go.AddComponent<WaitAndCallback>();
			return go;
		}

		static void BuildFadeInOutManager(GameObject uiRoot)
		{
			// As a child of UI Root it starts active, so it is switched off explicitly before the
			// component goes on.
			GameObject go = Child(uiRoot, "FadeInOutManager");
			go.SetActive(false);
			FadeInOutManager fade = go.AddComponent<FadeInOutManager>();
			fade.m_goFade = Child(go, "Fade");
			// The panel is added to the Fade child itself, so m_panelFade and m_goFade refer to
			// the same object.
			fade.m_panelFade = fade.m_goFade.AddComponent<UIPanel>();
			fade.m_goMatchToGame = Child(go, "MatchToGame");
			go.SetActive(true);
		}

		static void BuildPopupManager(GameObject uiRoot)
		{
			GameObject go = Child(uiRoot, "PopupManager");
			go.SetActive(false);
			PopupManager pm = go.AddComponent<PopupManager>();
			// UIPopupParent is the manager's own object, while m_parentPopup is a separate Popups
			// child beneath it.
			pm.UIPopupParent = go;
			pm.m_parentPopup = Child(go, "Popups");
			// Array index equals the PopupManager.PopupType value; BuildPopupPrefabs fixes the
			// order.
			pm.m_prefabPopup = BuildPopupPrefabs();
			go.SetActive(true);
		}

		static void BuildStageManager(GameObject uiRoot)
		{
			// The camera sits on an active root object, so the blur component's Awake runs at
			// once. StageManager is given the blur component, not the camera object.
			GameObject camera = new GameObject("Camera");
			camera.AddComponent<Camera>();
			SuperBlur.SuperBlurFast blur = camera.AddComponent<SuperBlur.SuperBlurFast>();

			GameObject go = Child(uiRoot, "StageManager");
			go.SetActive(false);
			StageManager sm = go.AddComponent<StageManager>();
			// All three stage templates are built while StageManager is inactive. They live under
			// the holder, not under the manager.
			sm.m_prefabLoginStage = BuildLoginStagePrefab();
			sm.m_prefabLobbyStage = BuildLobbyStagePrefab();
			sm.m_prefabGameStage = BuildGameStagePrefab();
			sm.m_goCameraBlur = blur;
			go.SetActive(true);
		}

		#endregion

		#region stages

		static GameObject BuildLoginStagePrefab()
		{
			GameObject go = Prefab("LoginStage");
			go.AddComponent<LoginStage>();
			return go;
		}

		static GameObject BuildLobbyStagePrefab()
		{
			GameObject go = Prefab("LobbyStage");
			LobbyStage lobby = go.AddComponent<LobbyStage>();
			// Menu and page list become children of the LobbyStage template, so any copy of it
			// carries them too.
			lobby.m_pageMenu = BuildPageMenu(go);
			lobby.m_pageList = BuildLobbyPageList(go);
			return go;
		}

		static PageMenu BuildPageMenu(GameObject parent)
		{
			PageMenu menu = Add<PageMenu>(parent, "PageMenu");
			menu.m_goPanel = menu.gameObject.AddComponent<UIPanel>();
			// Sized by LobbyPageList.PageIndex.Max, but button i carries LobbyStage.Page value i.
			// Index i therefore stands for value i of both enums.
			menu.m_goButton = new PageMenuButton[(int)LobbyPageList.PageIndex.Max];
			for (int i = 0; i < menu.m_goButton.Length; i++)
			{
				// The name comes from the enum's ToString, so value i gives Button_ followed by
				// that value's name.
				PageMenuButton bt = Add<PageMenuButton>(menu.gameObject, "Button_" + (LobbyStage.Page)i);
				bt.m_page = (LobbyStage.Page)i;
				bt.m_goIconEnable = Child(bt.gameObject, "IconEnable");
				bt.m_goIconDisable = Child(bt.gameObject, "IconDisable");
				bt.m_goBtDisable = Add<UIButton>(bt.gameObject, "BtDisable");
				bt.m_goEffect = Child(bt.gameObject, "Effect");
				// Single-element arrays: one tween under Effect and one IconNew child.
				bt.m_goTweenEffect = new TweenController[] { Add<TweenController>(bt.m_goEffect, "Tween") };
				bt.m_goIconNew = new GameObject[] { Child(bt.gameObject, "IconNew") };
				menu.m_goButton[i] = bt;
			}
			return menu;
		}

		static LobbyPageList BuildLobbyPageList(GameObject parent)
		{
			LobbyPageList list = Add<LobbyPageList>(parent, "PageList");
			// Pads the list with one null per PageIndex value first, so the indexed assignments
			// below have slots to write into. Only Shop and PVP get pages; the rest stay null.
			for (int i = 0; i < (int)LobbyPageList.PageIndex.Max; i++)
			{
				list.m_pageList.Add(null);
			}
			list.m_pageList[(int)LobbyPageList.PageIndex.Shop] = Add<PageShop>(list.gameObject, "PageShop");
			list.m_pageList[(int)LobbyPageList.PageIndex.PVP] = Add<PagePVP>(list.gameObject, "PagePVP");
			return list;
		}

		static GameObject BuildGameStagePrefab()
		{
			GameObject go = Prefab("GameStage");
			// The boards, block templates, ball and skill icon are all built by
			// BuildGameStageBoards onto this GameStage component.
			BuildGameStageBoards(go.AddComponent<GameStage>());
			return go;
		}

		#endregion

		#region popups

		/// <summary>
		/// One prefab per PopupManager.PopupType, in the enum's order.
		/// </summary>
		static GameObject[] BuildPopupPrefabs()
		{
			// Entry i is the template for PopupType value i, giving 36 entries: for example
			// Loading at index 2, Quest at 23 and OptionChina at 35. Inserting an entry in the
			// middle shifts every later index.
			List<GameObject> list = new List<GameObject>();
			// Notice and NoticeSimple share one builder and differ only in object name.
			list.Add(BuildNoticePrefab("Notice"));
			list.Add(BuildNoticePrefab("NoticeSimple"));
			list.Add(BuildLoadingPrefab());
			list.Add(BuildPlainPopupPrefab("GamePause", StageManager.BlurType.Strong));
			list.Add(BuildStageGameLosePrefab());
			list.Add(BuildStageGameWinPrefab());
			list.Add(BuildStageInfoPrefab());
			list.Add(BuildPlainPopupPrefab("Option", StageManager.BlurType.Strong));
			list.Add(BuildTutorialGameNoticePrefab());
			list.Add(BuildPlainPopupPrefab("Language", StageManager.BlurType.Strong));
			list.Add(BuildTermsPrefab());
			list.Add(BuildRatingPrefab());
			// GotoMarket is the only plain popup with weak blur; the two Notice templates are also
			// weak.
			list.Add(BuildPlainPopupPrefab("GotoMarket", StageManager.BlurType.Weak));
			list.Add(BuildTutorialGamePlayPrefab());
			list.Add(BuildPlainPopupPrefab("PvpGameWin", StageManager.BlurType.Strong));
			list.Add(BuildPlainPopupPrefab("PvpGameLose", StageManager.BlurType.Strong));
			list.Add(BuildPlainPopupPrefab("CardPackResult", StageManager.BlurType.Strong));
			list.Add(BuildPlainPopupPrefab("PvpMatching", StageManager.BlurType.Strong));
			list.Add(BuildPlainPopupPrefab("NickName", StageManager.BlurType.Strong));
			list.Add(BuildPlainPopupPrefab("NickNameFreeChange", StageManager.BlurType.Strong));
			list.Add(BuildPlainPopupPrefab("CardPackResultTest", StageManager.BlurType.Strong));
			list.Add(BuildSkillLevelUpPrefab());
			list.Add(BuildPlainPopupPrefab("EloGrade", StageManager.BlurType.Strong));
			list.Add(BuildQuestPrefab());
			list.Add(BuildTutorialGameLosePrefab());
			list.Add(BuildTrainingModePrefab());
			list.Add(BuildPlainPopupPrefab("Friend", StageManager.BlurType.Strong));
			list.Add(BuildPvpFriendlyMatchingPrefab());
			list.Add(BuildPlainPopupPrefab("FriendFrienlyMatch", StageManager.BlurType.Strong));
			list.Add(BuildTeamMatchPrefab());
			list.Add(BuildPlainPopupPrefab("PremiumPackage", StageManager.BlurType.Strong));
			list.Add(BuildPremiumPackageResultPrefab());
			list.Add(BuildPlainPopupPrefab("AttendPopup", StageManager.BlurType.Strong));
			list.Add(BuildRewardItemPrefab());
			list.Add(BuildPlainPopupPrefab("GetSkillCardPopup", StageManager.BlurType.Strong));
			list.Add(BuildPlainPopupPrefab("OptionChina", StageManager.BlurType.Strong));
			return list.ToArray();
		}

		static GameObject BuildPlainPopupPrefab(string name, StageManager.BlurType blur)
		{
			// Plain popups carry only the base Popup component and its blur type, with no child
			// objects.
			return PopupPrefab<Popup>(name, blur).gameObject;
		}

		static GameObject BuildLoadingPrefab()
		{
			// Same as a plain popup but with BlurType.None. TutorialGameNotice and
			// TutorialGamePlay are the other popups built without blur.
			return PopupPrefab<Popup>("Loading", StageManager.BlurType.None).gameObject;
		}

		static GameObject BuildNoticePrefab(string name)
		{
			Notice p = PopupPrefab<Notice>(name, StageManager.BlurType.Weak);
			p.m_goTitle = Add<UILabel>(p.gameObject, "Title");
			p.m_goMessage = Add<UILabel>(p.gameObject, "Message");
			// One button group per Notice.Type value below Max. Group i is named Buttons_ plus the
			// name of (Notice.Type)i.
			p.m_goButton = new GameObject[(int)Notice.Type.Max];
			for (int i = 0; i < p.m_goButton.Length; i++)
			{
				p.m_goButton[i] = Child(p.gameObject, "Buttons_" + (Notice.Type)i);
			}
			return p.gameObject;
		}

		static GameObject BuildStageGameLosePrefab()
		{
			StageGameLosePopup p = PopupPrefab<StageGameLosePopup>("StageGameLose", StageManager.BlurType.Strong);
			// The format string becomes the label's text, so Stage {0} is the template for the
			// stage number.
			p.m_goStageNum = Label(p.gameObject, "StageNum", "Stage {0}");
			// Three stars as bare children, Star0 to Star2.
			p.m_goStar = Children(p.gameObject, "Star", 3);
			p.m_goGamePoint = Label(p.gameObject, "GamePoint", "{0}");
			p.m_goRewardCoin = Label(p.gameObject, "RewardCoin", "{0}");
			return p.gameObject;
		}

		static GameObject BuildStageGameWinPrefab()
		{
			StageGameWinPopup p = PopupPrefab<StageGameWinPopup>("StageGameWin", StageManager.BlurType.Strong);
			p.m_goEffect = Add<EffectParticle>(p.gameObject, "Effect");
			p.m_goAni = Add<Animator>(p.gameObject, "Ani");
			p.m_goStageNum = Label(p.gameObject, "StageNum", "Stage {0}");
			// One TweenController per star on children Star0 to Star2, whereas the lose popup uses
			// bare objects.
			p.m_goTweenStar = new TweenController[3];
			for (int i = 0; i < p.m_goTweenStar.Length; i++)
			{
				p.m_goTweenStar[i] = Add<TweenController>(p.gameObject, "Star" + i);
			}
			p.m_goGamePoint = Label(p.gameObject, "GamePoint", "{0}");
			p.m_goRewardCoin = Label(p.gameObject, "RewardCoin", "{0}");
			return p.gameObject;
		}

		static GameObject BuildStageInfoPrefab()
		{
			StageInfoPopup p = PopupPrefab<StageInfoPopup>("StageInfo", StageManager.BlurType.Strong);
			p.m_goStageNum = Label(p.gameObject, "StageNum", "Stage {0}");
			p.m_goStar = Children(p.gameObject, "Star", 3);
			p.m_goGamePoint = Label(p.gameObject, "GamePoint", "{0}");
			p.m_goGridSkillCard = Add<UIGrid>(p.gameObject, "GridSkillCard");
			// The parent for skill cards is the grid's own object, so cards placed there become
			// grid children.
			p.m_parentSkillCard = p.m_goGridSkillCard.gameObject;
			// The card template is built under the inactive holder, not inside the popup. Each
			// call adds another SkillCard object there.
			p.m_prefabSkillCard = BuildSkillCard(s_prefabs, "SkillCard").gameObject;
			// Three lock markers, SkillLocked0 to SkillLocked2.
			p.m_goSkillLocked = Children(p.gameObject, "SkillLocked", 3);
			return p.gameObject;
		}

		static GameObject BuildTutorialGameNoticePrefab()
		{
			TutorialGameNoticePopup p = PopupPrefab<TutorialGameNoticePopup>("TutorialGameNotice", StageManager.BlurType.None);
			p.m_message = Add<UILabel>(p.gameObject, "Message");
			p.m_goBlockInfo = Child(p.gameObject, "BlockInfo");
			// BlockEffect and Block both nest under BlockInfo, so deactivating BlockInfo hides
			// both.
			p.m_goBlockEffect = Child(p.m_goBlockInfo, "BlockEffect");
			p.m_goBlockEffectTween = new TweenController[] { Add<TweenController>(p.m_goBlockEffect, "Tween") };
			p.m_parentBlock = Child(p.m_goBlockInfo, "Block");
			p.m_goSkill = Child(p.gameObject, "Skill");
			// A full skill hand, as on a game board, including its own PressedSkillCard template
			// under the holder.
			p.m_goGameSkillList = BuildGameSkillList(p.m_goSkill);
			p.m_goSkillEffect = Child(p.m_goSkill, "SkillEffect");
			p.m_goSkillEffectTween = new TweenController[] { Add<TweenController>(p.m_goSkillEffect, "Tween") };
			return p.gameObject;
		}

		static GameObject BuildTermsPrefab()
		{
			TermsPopup p = PopupPrefab<TermsPopup>("Terms", StageManager.BlurType.Strong);
			// Each of the five is a bare object with no component attached.
			p.m_goCheckedGame = Child(p.gameObject, "CheckedGame");
			p.m_goCheckedUser = Child(p.gameObject, "CheckedUser");
			p.m_goCheckedAll = Child(p.gameObject, "CheckedAll");
			p.m_goOk = Child(p.gameObject, "Ok");
			p.m_goOkDisable = Child(p.gameObject, "OkDisable");
			return p.gameObject;
		}

		static GameObject BuildRatingPrefab()
		{
			RatingPopup p = PopupPrefab<RatingPopup>("Rating", StageManager.BlurType.Strong);
			p.m_goChecked = Child(p.gameObject, "Checked");
			return p.gameObject;
		}

		static GameObject BuildTutorialGamePlayPrefab()
		{
			TutorialGamePlayPopup p = PopupPrefab<TutorialGamePlayPopup>("TutorialGamePlay", StageManager.BlurType.None);
			p.m_goAnimation = Add<Animator>(p.gameObject, "Animation");
			return p.gameObject;
		}

		static GameObject BuildSkillLevelUpPrefab()
		{
			SkillLevelUpPopup p = PopupPrefab<SkillLevelUpPopup>("SkillLevelUp", StageManager.BlurType.Strong);
			p.m_goAni = Add<Animator>(p.gameObject, "Ani");
			p.m_goSkillCardIcon = Add<UISprite>(p.gameObject, "SkillCardIcon");
			p.m_goSkillCardLevel = Label(p.gameObject, "SkillCardLevel", "Lv.{0}");
			p.m_goSkillInfoCurrStat = Add<UILabel>(p.gameObject, "SkillInfoCurrStat");
			p.m_goSkillInfoNextStat = Add<UILabel>(p.gameObject, "SkillInfoNextStat");
			p.m_goCountGauge = Add<UISprite>(p.gameObject, "CountGauge");
			p.m_goCountNum = Label(p.gameObject, "CountNum", "{0}/{1}");
			return p.gameObject;
		}

		static GameObject BuildQuestPrefab()
		{
			QuestPopup p = PopupPrefab<QuestPopup>("Quest", StageManager.BlurType.Strong);
			// Composite format with three two-digit fields: the values 1, 5 and 9 give 01:05:09.
			p.m_goLeftTime = Label(p.gameObject, "LeftTime", "{0:00}:{1:00}:{2:00}");
			p.m_goGrid = Add<UIGrid>(p.gameObject, "Grid");
			p.m_parent = p.m_goGrid.gameObject;
			// m_parent points at the grid object. The item template is separate and sits under the
			// holder.
			p.m_prefabQuestItem = BuildQuestItemPrefab();
			return p.gameObject;
		}

		static GameObject BuildQuestItemPrefab()
		{
			GameObject go = Prefab("QuestItem");
			QuestItem item = go.AddComponent<QuestItem>();
			// Bg0 and Bg1. RewardedBg0 and RewardedBg1 below follow the same pattern.
			item.m_goBg = Children(go, "Bg", 2);
			item.m_goMission = Add<UILabel>(go, "Mission");
			item.m_goCountGauge = Add<UISprite>(go, "CountGauge");
			item.m_goCountNum = Label(go, "CountNum", "{0}/{1}");
			item.m_goItemCoin = Child(go, "ItemCoin");
			item.m_goItemCash = Child(go, "ItemCash");
			item.m_goItemSkill = Child(go, "ItemSkill");
			item.m_goItemCardPack = Child(go, "ItemCardPack");
			// Each reward kind has its own container holding a sprite named Icon. The four icons
			// share that name and differ only by parent.
			item.m_goIconCoin = Add<UISprite>(item.m_goItemCoin, "Icon");
			item.m_goIconCash = Add<UISprite>(item.m_goItemCash, "Icon");
			item.m_goIconSkill = Add<UISprite>(item.m_goItemSkill, "Icon");
			item.m_goIconCardPack = Add<UISprite>(item.m_goItemCardPack, "Icon");
			item.m_goItemName = Add<UILabel>(go, "ItemName");
			item.m_goRewardEnable = Child(go, "RewardEnable");
			item.m_goRewarded = Child(go, "Rewarded");
			item.m_goRewardedBg = Children(go, "RewardedBg", 2);
			item.m_goRewardEnableTween = Add<TweenController>(item.m_goRewardEnable, "Tween");
			return go;
		}

		static GameObject BuildTutorialGameLosePrefab()
		{
			TutorialGameLosePopup p = PopupPrefab<TutorialGameLosePopup>("TutorialGameLose", StageManager.BlurType.Strong);
			p.m_goAni = Add<Animator>(p.gameObject, "Ani");
			return p.gameObject;
		}

		static GameObject BuildTrainingModePrefab()
		{
			return PopupPrefab<TrainingModePopup>("TrainingMode", StageManager.BlurType.Strong).gameObject;
		}

		static GameObject BuildPvpFriendlyMatchingPrefab()
		{
			return PopupPrefab<PVPFriendlyMatchingPopup>("PvpFriendlyMatching", StageManager.BlurType.Strong).gameObject;
		}

		static GameObject BuildTeamMatchPrefab()
		{
			return PopupPrefab<TeamMatchPopup>("TeamMatch", StageManager.BlurType.Strong).gameObject;
		}

		static GameObject BuildPremiumPackageResultPrefab()
		{
			// The object is named PremiumPackagePurchase and sits at index 31 of the popup array.
			PremiumPackageResultPopup p = PopupPrefab<PremiumPackageResultPopup>("PremiumPackagePurchase", StageManager.BlurType.Strong);
			p.m_goBeginner = Child(p.gameObject, "Beginner");
			p.m_goExpert = Child(p.gameObject, "Expert");
			// Beginner and Expert each get a complete PackageResultUI under a child named Package,
			// built by the same helper.
			p.m_goPackageBeginner = BuildPackageResultUI(p.m_goBeginner);
			p.m_goPackageExpert = BuildPackageResultUI(p.m_goExpert);
			return p.gameObject;
		}

		static PackageResultUI BuildPackageResultUI(GameObject parent)
		{
			PackageResultUI ui = Add<PackageResultUI>(parent, "Package");
			ui.m_labelName = Add<UILabel>(ui.gameObject, "Name");
			ui.m_labelCount = Add<UILabel>(ui.gameObject, "Count");
			ui.m_labelPrice = Add<UILabel>(ui.gameObject, "Price");
			ui.m_spriteIcon = Add<UISprite>(ui.gameObject, "Icon");
			ui.m_spriteGlow = Add<UISprite>(ui.gameObject, "Glow");
			return ui;
		}

		static GameObject BuildRewardItemPrefab()
		{
			RewardItemPopup p = PopupPrefab<RewardItemPopup>("RewardItemPopup", StageManager.BlurType.Strong);
			// Contents is stored as a Transform. The labels, sprites and burst below hang off its
			// object.
			p.Contents = Child(p.gameObject, "Contents").transform;
			p.m_goItemNum = Label(p.Contents.gameObject, "ItemNum", "x{0}");
			p.m_goItemGet = Add<UILabel>(p.Contents.gameObject, "ItemGet");
			p.m_goItem = Add<UISprite>(p.Contents.gameObject, "Item");
			p.m_goGlow = Add<UISprite>(p.Contents.gameObject, "Glow");
			// The burst: a tween object the popup finds with GetComponentInChildren.
			TweenController burstTween = Add<TweenController>(p.Contents.gameObject, "Burst");
			GameObject burst = burstTween.gameObject;
			// Its close animation is the burst: the glow grows out (the popup sets its duration).
			TweenScale grow = burst.AddComponent<TweenScale>();
			// Only x and y grow, from 0.5 to 1.5, a threefold increase; z stays 1 so the object is
			// not flattened.
			grow.from = new Vector3(0.5f, 0.5f, 1f);
			grow.to = new Vector3(1.5f, 1.5f, 1f);
			// A disabled component gets no Update calls, so this tween does not advance until it
			// is enabled.
			grow.enabled = false;
			// Only the close animation is given, holding this one scale tween.
			burstTween.tweenCloseAnim = new TweenAnimList() { tweenScaleList = new TweenScale[] { grow } };
			// The glows, boxes, stars and grade sprite are children of the burst object, so its
			// scale tween scales them all.
			p.m_goGlow00 = Add<UISprite>(burst, "Glow00");
			p.m_goGlow01 = Add<UISprite>(burst, "Glow01");
			// Indexed by the popup's Item enum: cash, coin.
			p.glow00ColorList = new List<Color>() { new Color(1f, 0.3f, 0.4f, 1f), new Color(1f, 0.85f, 0.2f, 1f) };
			// Keeps the same length and order as glow00ColorList: one colour per Item value.
			p.glow01ColorList = new List<Color>() { new Color(1f, 0.5f, 0.6f, 1f), new Color(1f, 0.95f, 0.5f, 1f) };
			// Two of each, named with a 0 or 1 suffix.
			p.m_glowBoxList = new List<UISprite>() { Add<UISprite>(burst, "GlowBox0"), Add<UISprite>(burst, "GlowBox1") };
			p.m_glowStarList = new List<UISprite>() { Add<UISprite>(burst, "GlowStar0"), Add<UISprite>(burst, "GlowStar1") };
			p.m_glowGrade = Add<UISprite>(burst, "GlowGrade");
			return p.gameObject;
		}

		#endregion

		#region game UI

		/// <summary>
		/// A skill card face: icon, level, one frame per grade, uses badge, copy mark, cover.
		/// </summary>
		public static SkillCard BuildSkillCard(GameObject parent, string name)
		{
			// The skill hand slots, the stage info popup and the pressed-card template all share
			// this one face layout.
			SkillCard card = Add<SkillCard>(parent, name);
			card.m_goIcon = Add<UISprite>(card.gameObject, "Icon");
			card.m_goLevel = Add<UILabel>(card.gameObject, "Level");
			// The text holds a format, Lv.{0}, the same way Label does. Count below holds x{0}.
			card.m_goLevel.text = "Lv.{0}";
			// One grade frame per Const.SkillGrade value below ENUM_COUNT, named from Grade0, so
			// index i matches grade i.
			card.m_goGrade = Children(card.gameObject, "Grade", (int)Const.SkillGrade.ENUM_COUNT);
			card.m_goCount = Add<UILabel>(card.gameObject, "Count");
			card.m_goCount.text = "x{0}";
			card.m_goCopySkill = Child(card.gameObject, "CopySkill");
			card.m_goDisable = Child(card.gameObject, "Disable");
			return card;
		}

		/// <summary>
		/// The in-game hand of skill cards: the fan (three slots), the pressed card that follows
		/// the finger, the use line indicators and the stage-mode tooltip.
		/// </summary>
		public static GameSkillList BuildGameSkillList(GameObject parent)
		{
			GameSkillList list = Add<GameSkillList>(parent, "GameSkillList");
			GameObject go = list.gameObject;
			// The slots hang under this tween's object, so moving SkillOnOff moves the whole fan
			// together. It starts disabled.
			list.m_goGameSkillOnOffPos = Add<TweenPosition>(go, "SkillOnOff");
			list.m_goGameSkillOnOffPos.enabled = false;
			// Length MAX_SLOT_COUNT. Slot i is named Slot plus i and holds its own skill card and
			// Lock child.
			list.m_goGameSkillSlot = new GameSkillSlot[GameSkillSlot.MAX_SLOT_COUNT];
			for (int i = 0; i < list.m_goGameSkillSlot.Length; i++)
			{
				GameSkillSlot slot = Add<GameSkillSlot>(list.m_goGameSkillOnOffPos.gameObject, "Slot" + i);
				slot.m_skillCard = BuildSkillCard(slot.gameObject, "SkillCard");
				slot.m_goLock = Child(slot.gameObject, "Lock");
				list.m_goGameSkillSlot[i] = slot;
			}

			list.m_goPressedMove = Child(go, "PressedMove");
			list.m_goPressedSkillCardMovePos = Child(list.m_goPressedMove, "MovePos");
			// Pressed cards go under MovePos, the same object the open and close tweens below act
			// on.
			list.m_parentPressedSkillCard = list.m_goPressedSkillCardMovePos;
			// Each skill list builds its own PressedSkillCard template under the holder, so
			// several objects with that name exist after Build.
			list.m_prefabPressedSkillCard = BuildSkillCard(s_prefabs, "PressedSkillCard").gameObject;
			list.m_goPressedSkillCardUseDisable = Child(list.m_goPressedMove, "UseDisable");
			list.m_goPressedSkillCardUseEnable = Child(list.m_goPressedMove, "UseEnable");
			list.m_goPressedSkillCardUseEnableEffect = Add<EffectParticle>(list.m_goPressedSkillCardUseEnable, "Effect");
			list.m_goEffectPressedSkillCardUsing = Add<EffectParticle>(list.m_goPressedSkillCardMovePos, "UsingEffect");
			// Open: the card pops in; close: it flies from where it was dropped (from is set then).
			TweenScale open = list.m_goPressedSkillCardMovePos.AddComponent<TweenScale>();
			// Pops from 80 percent to full size in 0.1 s.
			open.from = new Vector3(0.8f, 0.8f, 1f);
			open.to = Vector3.one;
			open.duration = 0.1f;
			open.enabled = false;
			list.m_goPressedSkillCardPos = list.m_goPressedSkillCardMovePos.AddComponent<TweenPosition>();
			// Only the end point, y = 1700, and the 0.1 s duration are fixed here.
			list.m_goPressedSkillCardPos.to = new Vector3(0f, 1700f, 0f);
			list.m_goPressedSkillCardPos.duration = 0.1f;
			list.m_goPressedSkillCardPos.enabled = false;
			// One controller joins both tweens: open plays the scale tween and close plays the
			// position tween.
			list.m_goPressedSkillCardTween = list.m_goPressedSkillCardMovePos.AddComponent<TweenController>();
			list.m_goPressedSkillCardTween.tweenOpenAnim = new TweenAnimList() { tweenScaleList = new TweenScale[] { open } };
			list.m_goPressedSkillCardTween.tweenCloseAnim = new TweenAnimList() { tweenPositionList = new TweenPosition[] { list.m_goPressedSkillCardPos } };

			list.m_goTooltipDisableSkillSpecial = Child(go, "TooltipDisableSkillSpecial");
			// One arrow per slot, starting at Arrow0, so arrow i lines up with slot i.
			list.m_goTooltipDisableSkillSpecialArrow = Children(list.m_goTooltipDisableSkillSpecial, "Arrow", GameSkillSlot.MAX_SLOT_COUNT);
			return list;
		}

		/// <summary>
		/// The round-end shutter over a board: empty or rank/win/lose sprites, the frames, the
		/// drop tween (0.6 s) and the particles for the player's own and other boards.
		/// </summary>
		public static GameObject BuildGameCloseShutterPrefab()
		{
			// Each call makes a new shutter template under the holder. BuildGameSlotUI calls it
			// once per board HUD.
			GameObject go = Prefab("GameCloseShutter");
			GameCloseShutter s = go.AddComponent<GameCloseShutter>();
			s.m_goEmpty = Child(go, "Empty");
			s.m_goRank = Child(go, "Rank");
			s.m_goRankNum = Add<UISprite>(s.m_goRank, "RankNum");
			s.m_goWin = Add<UISprite>(s.m_goRank, "Win");
			s.m_goLose = Add<UISprite>(s.m_goRank, "Lose");
			s.m_goFrameFFAorMyTeam = Child(go, "FrameFFAorMyTeam");
			s.m_goFrameTeamEnemy = Child(go, "FrameTeamEnemy");
			// The drop tween sits on Rank, so the rank number, win sprite and lose sprite fall
			// together from y = 1200 to the parent's origin.
			TweenPosition drop = s.m_goRank.AddComponent<TweenPosition>();
			drop.from = new Vector3(0f, 1200f, 0f);
			drop.to = Vector3.zero;
			drop.duration = 0.6f;
			drop.enabled = false;
			// Only the open list is set. The controller lives on Rank beside the tween.
			s.m_goTweenAni = s.m_goRank.AddComponent<TweenController>();
			s.m_goTweenAni.tweenOpenAnim = new TweenAnimList() { tweenPositionList = new TweenPosition[] { drop } };
			s.m_goEffectMySelf = Add<EffectParticle>(go, "EffectMySelf");
			s.m_goEffectOther = Add<EffectParticle>(go, "EffectOther");
			return go;
		}

		/// <summary>
		/// The closed frame of a board after the round: empty mark or rank 1 to 4, two backgrounds.
		/// </summary>
		public static GameFrameClosed BuildGameFrameClosed(GameObject parent)
		{
			GameFrameClosed f = Add<GameFrameClosed>(parent, "GameFrameClosed");
			f.m_goBg = Child(f.gameObject, "Bg");
			f.m_goBgEnemy = Child(f.gameObject, "BgEnemy");
			f.m_goEmpty = Child(f.gameObject, "Empty");
			// GameValue.GameSessionUserMax rank children, named from Rank0.
			f.m_goRank = Children(f.gameObject, "Rank", GameValue.GameSessionUserMax);
			return f;
		}

		/// <summary>
		/// The local player's board HUD (GameSlotUIMySelf): the common parts, the lose screen, the
		/// tutorial hand and the last-lose arrow. Build it under an inactive parent (a prefab): its
		/// Awake needs the fields and the loaded tables.
		/// </summary>
		public static GameSlotUIMySelf BuildGameSlotUIMySelf(GameObject parent)
		{
			GameSlotUIMySelf ui = Add<GameSlotUIMySelf>(parent, "GameSlotUI");
			// Fills the fields shared with GameSlotUIOther before adding the parts only the local
			// board has.
			BuildGameSlotUI(ui);
			ui.m_parentActionUI = Child(ui.gameObject, "ActionUI");
			ui.m_goGameLoseUI = Child(ui.gameObject, "GameLoseUI");
			// The lose screen pops from half size to full in 0.2 s. It stays disabled until it is
			// enabled.
			ui.m_goGameLoseUIEnable = ui.m_goGameLoseUI.AddComponent<TweenScale>();
			ui.m_goGameLoseUIEnable.from = new Vector3(0.5f, 0.5f, 1f);
			ui.m_goGameLoseUIEnable.to = Vector3.one;
			ui.m_goGameLoseUIEnable.duration = 0.2f;
			ui.m_goGameLoseUIEnable.enabled = false;
			ui.m_goTutorialSkillUsing = Add<Animator>(ui.gameObject, "TutorialSkillUsing");
			ui.m_goLastLoseArrow = Add<Animator>(ui.gameObject, "LastLoseArrow");
			return ui;
		}

		/// <summary>
		/// An opponent's board HUD (GameSlotUIOther): the common parts, one object per slot state,
		/// loading, user name and flag, ball-shot and warning tweens, the used-skill button, the
		/// three frames, the four team icons and the last-lose tween.
		/// </summary>
		public static GameSlotUIOther BuildGameSlotUIOther(GameObject parent)
		{
			GameSlotUIOther ui = Add<GameSlotUIOther>(parent, "GameSlotUI");
			BuildGameSlotUI(ui);
			GameObject go = ui.gameObject;
			// One state object per GameSlot.State value below Max. Entry i is named State_ plus
			// that value's name.
			ui.m_goStateUI = new GameObject[(int)GameSlot.State.Max];
			for (int i = 0; i < ui.m_goStateUI.Length; i++)
			{
				ui.m_goStateUI[i] = Child(go, "State_" + (GameSlot.State)i);
			}
			ui.m_goLoading = Child(go, "Loading");
			ui.m_goUserInfo = Child(go, "UserInfo");
			ui.m_goUserFlag = Add<UITexture>(ui.m_goUserInfo, "UserFlag");
			ui.m_goUserId = Add<UILabel>(ui.m_goUserInfo, "UserId");
			ui.m_goTweenBallShot = Add<TweenController>(go, "TweenBallShot");
			// Two alpha tweens, Warning0 and Warning1, kept in one array.
			ui.m_goTweenWarning = new TweenAlpha[] { Add<TweenAlpha>(go, "Warning0"), Add<TweenAlpha>(go, "Warning1") };
			ui.m_useSkillButton = Add<SkillButton>(go, "UseSkillButton");
			// The icon and the Used marker are children of the button and are assigned on the
			// SkillButton, not on the HUD.
			ui.m_useSkillButton.m_goIcon = Add<UISprite>(ui.m_useSkillButton.gameObject, "Icon");
			ui.m_useSkillButton.m_goUsed = Child(ui.m_useSkillButton.gameObject, "Used");
			ui.m_goGameFrame = Children(go, "GameFrame", 3);
			ui.m_goGameTeamParent = Child(go, "GameTeam");
			// Four team icons, Team0 to Team3, under one GameTeam parent; the three frames above
			// are direct children.
			ui.m_goGameTeam = Children(ui.m_goGameTeamParent, "Team", 4);
			ui.m_goTweenLastLose = Add<TweenController>(go, "TweenLastLose");
			return ui;
		}

		/// <summary>
		/// Takes the component already added, so one routine fills the shared fields for both HUD
		/// subclasses.
		/// </summary>
		static void BuildGameSlotUI(GameSlotUI ui)
		{
			GameObject go = ui.gameObject;
			ui.m_effectDepthUI = Child(go, "EffectDepthUI");
			ui.m_goComboUI = BuildGameCombo(go);
			ui.m_parentComboBlockEffect = Child(go, "ComboBlockEffect");
			ui.m_goAttackedBlockListCenter = Child(go, "AttackedBlockListCenter");
			AttackedBlockList attacked = Add<AttackedBlockList>(ui.m_goAttackedBlockListCenter, "AttackedBlockList");
			// Ten block markers, Block0 to Block9, plus a count label.
			attacked.m_goBlock = Children(attacked.gameObject, "Block", 10);
			attacked.m_goCount = Add<UILabel>(attacked.gameObject, "Count");
			ui.m_goAttackedBlockList = attacked;
			// The shake when many blocks come at once.
			ui.m_goEffectAttackedByOther = Add<TweenPosition>(go, "EffectAttackedByOther");
			// The shake swings x from -10 to +10, a 20-unit sweep, over 0.3 s.
			ui.m_goEffectAttackedByOther.from = new Vector3(-10f, 0f, 0f);
			ui.m_goEffectAttackedByOther.to = new Vector3(10f, 0f, 0f);
			ui.m_goEffectAttackedByOther.duration = 0.3f;
			ui.m_goEffectAttackedByOther.enabled = false;
			ui.m_goGridSkillAttack = Add<UIGrid>(go, "SkillAttack");
			// Each grid's object doubles as the parent for its items, as in the popups.
			ui.m_parentSkillAttack = ui.m_goGridSkillAttack.gameObject;
			ui.m_goGridSkillPassiveCard = Add<UIGrid>(go, "SkillPassiveCard");
			ui.m_parentSkillPassiveCard = ui.m_goGridSkillPassiveCard.gameObject;
			ui.m_goFrameOpen = Child(go, "FrameOpen");
			ui.m_parentGameCloseShutter = Child(go, "GameCloseShutter");
			// The shutter template is a separate object under the holder, not under this HUD.
			ui.m_prefabGameCloseShuter = BuildGameCloseShutterPrefab();
		}

		/// <summary>
		/// The combo counter: pivot (scale, colour), image label, its parent and the tweens.
		/// </summary>
		static GameCombo BuildGameCombo(GameObject parent)
		{
			GameCombo combo = Add<GameCombo>(parent, "Combo");
			// The pivot carries one sprite, and the image label nests under ImageChar inside the
			// pivot, so scaling the pivot scales both.
			combo.m_comboPivot = Add<UIComboPivotCenter>(combo.gameObject, "Pivot");
			combo.m_comboPivot.m_sprites = new UISprite[] { Add<UISprite>(combo.m_comboPivot.gameObject, "Sprite") };
			combo.m_goImageCharParent = Child(combo.m_comboPivot.gameObject, "ImageChar");
			combo.m_goImageLabel = Add<UIImageLabel>(combo.m_goImageCharParent, "ImageLabel");
			// The UIImageLabel's label is a UILabel on the same object.
			combo.m_goImageLabel.m_label = combo.m_goImageLabel.gameObject.AddComponent<UILabel>();
			// Start pops the counter in (End plays it backwards); each new combo bumps the number.
			combo.m_goTweenComboStart = combo.gameObject.AddComponent<TweenScale>();
			// Start scales up from zero; its end value is left at the component's default.
			combo.m_goTweenComboStart.from = Vector3.zero;
			combo.m_goTweenComboStart.duration = 0.2f;
			combo.m_goTweenComboStart.enabled = false;
			// The count bump sits on ImageChar, so only the digits bump, starting at 1.3 times
			// their size. It is not in the controller's open list.
			combo.m_goTweenComboCount = combo.m_goImageCharParent.AddComponent<TweenScale>();
			combo.m_goTweenComboCount.from = new Vector3(1.3f, 1.3f, 1f);
			combo.m_goTweenComboCount.duration = 0.2f;
			combo.m_goTweenComboCount.enabled = false;
			combo.m_goTweenCombo = combo.gameObject.AddComponent<TweenController>();
			// The controller's open list holds only the start tween.
			combo.m_goTweenCombo.tweenOpenAnim = new TweenAnimList() { tweenScaleList = new TweenScale[] { combo.m_goTweenComboStart } };
			return combo;
		}

		#endregion

		#region game stage boards

		/// <summary>
		/// The game stage's boards: the player's (GameSlotMySelf) and the three opponents'
		/// (GameSlotOther, by screen position), each with its blocks, balls, HUD and skill cards,
		/// and the block prefabs the boards make their blocks from.
		/// </summary>
		static void BuildGameStageBoards(GameStage stage)
		{
			// Block templates come first and are registered with EngineHost. The ball template is
			// then shared by every board.
			BuildBlockPrefabs();
			GameObject ball = Prefab("Ball");
			ball.AddComponent<Ball>();
			ComboBlockAttackArrow arrow = Prefab("ComboBlockAttackArrow").AddComponent<ComboBlockAttackArrow>();
			arrow.m_labelCount = Add<UILabel>(arrow.gameObject, "Count");
			// ComboGaugeStepMax + 1 children, from GaugeStep0 through GaugeStep followed by the
			// max. With a max of 3 that is four objects.
			arrow.m_goGaugeStep = Children(arrow.gameObject, "GaugeStep", GameValue.ComboGaugeStepMax + 1);
			// A board's skill-grid icon: sprite, count, background colour tween and active effect.
			SkillIcon icon = Prefab("SkillIcon").AddComponent<SkillIcon>();
			icon.m_spriteIcon = Add<UISprite>(icon.gameObject, "Icon");
			icon.m_labelParam = Add<UILabel>(icon.gameObject, "Param");
			icon.m_tweenBgColor = Add<TweenColor>(icon.gameObject, "Bg");
			// The background colour tween lasts 0.5 s and starts disabled.
			icon.m_tweenBgColor.duration = 0.5f;
			icon.m_tweenBgColor.enabled = false;
			icon.m_goActiveEffect = Child(icon.gameObject, "ActiveEffect");

			// The player's board uses UserBall. The opponents below use UserBallOther with the
			// same ball template.
			GameSlotMySelf mySelf = BuildGameSlot<GameSlotMySelf, UserBall>(stage.gameObject, "GameSlotMySelf", ball);
			mySelf.m_gameSlotUI = BuildGameSlotUIMySelf(mySelf.gameObject);
			// One icon template serves every board.
			mySelf.m_prefabSkillIcon = icon.gameObject;
			mySelf.m_goGamePlayInput = Add<GamePlayInput>(mySelf.gameObject, "GamePlayInput");
			stage.m_gameSlotMySelf = mySelf;

			// One slot belongs to the player, so there are MaxSlotCount - 1 opponents: with 4
			// slots, GameSlotOther0 to GameSlotOther2.
			stage.m_gameSlotOther = new GameSlotOther[GameStage.MaxSlotCount - 1];
			for (int i = 0; i < stage.m_gameSlotOther.Length; i++)
			{
				GameSlotOther other = BuildGameSlot<GameSlotOther, UserBallOther>(stage.gameObject, "GameSlotOther" + i, ball);
				other.m_gameSlotUI = BuildGameSlotUIOther(other.gameObject);
				other.m_prefabSkillIcon = icon.gameObject;
				// Three walls, Wall0 to Wall2, exist only on opponent boards, as do the cannon UI
				// and the attack-arrow template.
				other.m_goWall = Children(other.gameObject, "Wall", 3);
				other.m_goBallShotCannonUI = Child(other.gameObject, "BallShotCannonUI");
				other.m_prefabComboBlockAttackArrow = arrow.gameObject;
				other.m_parentBottomEffect = Child(other.gameObject, "BottomEffect");
				stage.m_gameSlotOther[i] = other;
			}
		}

		/// <summary>
		/// Fills the GameSlot fields that both board kinds share. TBall picks the ball component,
		/// which must derive from UserBall.
		/// </summary>
		static TSlot BuildGameSlot<TSlot, TBall>(GameObject parent, string name, GameObject ballPrefab) where TSlot : GameSlot where TBall : UserBall
		{
			TSlot slot = Add<TSlot>(parent, name);
			GameObject go = slot.gameObject;
			slot.m_parentBlock = Child(go, "Block");
			slot.m_effectDepth = Child(go, "EffectDepth");
			slot.m_parentScreenEffect = Child(go, "ScreenEffect");
			slot.m_effectDepthTop = Child(go, "EffectDepthTop");
			slot.m_goBlackOut = Child(go, "BlackOut");
			slot.m_goTutorialSkillUsing = Child(go, "TutorialSkillUsing");
			slot.m_goTutorialSkillEffect = Child(go, "TutorialSkillEffect");
			slot.m_effectMirror = Add<EffectParticle>(go, "EffectMirror");
			slot.m_goBallCount = Add<UILabel>(go, "BallCount");
			TBall userBall = Add<TBall>(go, "UserBall");
			userBall.m_prefabBall = ballPrefab;
			// Balls are parented to the Block object, so they share the blocks' transform.
			userBall.m_parentBall = slot.m_parentBlock;
			userBall.m_goAim = Child(userBall.gameObject, "Aim");
			slot.m_goUserBall = userBall;
			// Each board builds its own skill list, and with it its own PressedSkillCard template.
			slot.m_goGameSkillList = BuildGameSkillList(go);
			return slot;
		}

		/// <summary>
		/// One prefab per prefabName of the BlockInfo table, found by Resources.Load("Prefabs/<name>")
		/// (CSVBlockInfo.prefab).
		/// </summary>
		public static void BuildBlockPrefabs()
		{
			BlockBoxNormal normal = BlockBoxPrefab<BlockBoxNormal>("BlockBoxNormal");
			normal.m_goIce = Child(normal.gameObject, "Ice");
			normal.m_effectDestory = Add<EffectParticle>(normal.gameObject, "Destroy");
			BlockBoxAttacked attacked = BlockBoxPrefab<BlockBoxAttacked>("BlockBoxAttacked");
			attacked.m_goAniFace = Add<Animator>(attacked.gameObject, "Face");
			// Angel, CandyJelly and the two ItemLine templates get nothing beyond what their
			// helper adds.
			BlockBoxPrefab<BlockBoxAngel>("BlockBoxAngel");
			BlockBoxBomb bomb = BlockBoxPrefab<BlockBoxBomb>("BlockBoxBomb");
			// Bomb and NavalMine share BlockBoxBomb and differ only in default effect type; each
			// template is its own effect parent.
			bomb.m_effectTypeDefault = BlockBoxBomb.EffectType.Bomb;
			bomb.m_effectParentDefault = bomb.gameObject;
			BlockBoxBomb mine = BlockBoxPrefab<BlockBoxBomb>("BlockBoxNavalMine");
			mine.m_effectTypeDefault = BlockBoxBomb.EffectType.NavalMine;
			mine.m_effectParentDefault = mine.gameObject;
			BlockBoxPrefab<BlockBoxCandyJelly>("BlockBoxCandyJelly");
			BlockBoxHive hive = BlockBoxPrefab<BlockBoxHive>("BlockBoxHive");
			hive.m_goHideUI = Child(hive.gameObject, "Hide");
			BlockBoxIce ice = BlockBoxPrefab<BlockBoxIce>("BlockBoxIce");
			ice.m_goHideUI = Child(ice.gameObject, "Hide");
			BlockBoxJellyfish fish = BlockBoxPrefab<BlockBoxJellyfish>("BlockBoxJellyfish");
			fish.m_goHideUI = Child(fish.gameObject, "Hide");
			// Blackhole and Whitehole share BlockBoxHole and are told apart only by m_specialType.
			BlockBoxPrefab<BlockBoxHole>("BlockBoxBlackhole").m_specialType = Const.BoxSpecialType.Blackhole;
			BlockBoxPrefab<BlockBoxHole>("BlockBoxWhitehole").m_specialType = Const.BoxSpecialType.Whitehole;
			BlockBoxSpecialOther other = BlockBoxPrefab<BlockBoxSpecialOther>("BlockBoxSpecialOther");
			// The name label goes under ShowUI, which BlockBoxPrefab has already created.
			other.m_goName = Add<UILabel>(other.m_goShowUI, "Name");
			// The line items use the plain Block class, so they get no collider and no ShowUI.
			BlockPrefab<Block>("ItemLineUD");
			BlockPrefab<Block>("ItemLineLR");
		}

		static T BlockPrefab<T>(string name) where T : Block
		{
			GameObject go = Prefab(name);
			// Registered under Prefabs/ plus the name before the component is added; for example,
			// BlockBoxNormal becomes Prefabs/BlockBoxNormal.
			EngineHost.RegisterResource("Prefabs/" + name, go);
			return go.AddComponent<T>();
		}

		static T BlockBoxPrefab<T>(string name) where T : BlockBox
		{
			T box = BlockPrefab<T>(name);
			// The collider lives on a child named Collider, not on the box root.
			box.m_collider = Add<BoxCollider2D>(box.gameObject, "Collider");
			box.m_goShowUI = Child(box.gameObject, "ShowUI");
			box.m_goBg = Child(box.m_goShowUI, "Bg");
			// The background and the duration digits sit under ShowUI, so the box's visible parts
			// share one parent.
			box.m_goDuration = Add<UIImageLabel>(box.m_goShowUI, "Duration");
			return box;
		}

		#endregion

		#region helpers

		/// <summary>
		/// A popup prefab: its panel (the depth the manager sets) and the popup's own class.
		/// </summary>
		static T PopupPrefab<T>(string name, StageManager.BlurType blur) where T : Popup
		{
			GameObject go = Prefab(name);
			// The panel goes on first, then the popup class, both on the template root. The blur
			// type is the only field set here.
			go.AddComponent<UIPanel>();
			T p = go.AddComponent<T>();
			p.m_blurType = blur;
			return p;
		}

		static GameObject Prefab(string name)
		{
			// A direct child of the holder. Before Build has run, s_prefabs is null and this call
			// throws.
			return Child(s_prefabs, name);
		}

		static GameObject Child(GameObject parent, string name)
		{
			GameObject go = new GameObject(name);
			// With worldPositionStays false, the new object keeps its default local position,
			// rotation and scale under the parent instead of offsetting for the parent's
			// transform.
			go.transform.SetParent(parent.transform, false);
			return go;
		}

		static GameObject[] Children(GameObject parent, string prefix, int count)
		{
			// Names count from 0: prefix Star with count 3 gives Star0, Star1 and Star2. A count
			// of 0 gives an empty array.
			GameObject[] list = new GameObject[count];
			for (int i = 0; i < count; i++)
			{
				list[i] = Child(parent, prefix + i);
			}
			return list;
		}

		/// <summary>
		/// A label whose text is the format its SetParam fills.
		/// </summary>
		static UILabel Label(GameObject parent, string name, string format)
		{
			UILabel label = Add<UILabel>(parent, name);
			label.text = format;
			return label;
		}

		static T Add<T>(GameObject parent, string name) where T : Component
		{
			// Every component built through Add sits on its own new child, never on the parent
			// itself.
			return Child(parent, name).AddComponent<T>();
		}

		#endregion
	}
}
