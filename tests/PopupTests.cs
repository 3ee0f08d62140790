/*
 * Checks the popup manager and the sound manager of a started game, with every fact calling
 * CoreTests.StartGame first. Open adds a popup with a null parameter and then looks up its
 * instance through Find, which matches child GameObjects by the popup type's name. The facts then
 * check panel depths, active counts, callback answers, camera blur settings and audio sources.
 * EngineHost.Step advances a frame wherever an effect only shows after an update.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Popup stack, notices and sound, on the started game (CoreTests.StartGame).
/// </summary>
public class PopupTests
{
	static PopupManager PM { get { return PopupManager.Inst; } }

	static Popup Open(PopupManager.PopupType type, bool wait = false)
	{
		PM.AddPopup(new PopupParam(type, null), wait);
		return Find(type);
	}

	static Popup Find(PopupManager.PopupType type)
	{
		// Passing true includes inactive children, so a popup that was opened earlier and then
		// closed is still found by its name.
		foreach (Popup p in PM.GetComponentsInChildren<Popup>(true))
		{
			if (p.name == type.ToString()) return p;
		}
		return null;
	}

	[Fact]
	public void PopupStackDepthsAndCloseAll()
	{
		CoreTests.StartGame();
		Popup a = Open(PopupManager.PopupType.Option);
		Popup b = Open(PopupManager.PopupType.Quest);
		Popup c = Open(PopupManager.PopupType.EloGrade);
		// Depths grow by 10 in opening order: the first popup gets 60, the second 70 and the third
		// 80.
		Assert.Equal(new[] { 60, 70, 80 }, new[] { a.panelDepth, b.panelDepth, c.panelDepth });
		Assert.Equal(3, PM.activePopupCount);

		PM.ClosePopupAll();
		Assert.Equal(0, PM.activePopupCount);
		Assert.False(a.gameObject.activeSelf || b.gameObject.activeSelf || c.gameObject.activeSelf);
	}

	[Fact]
	public void BackButtonClosesTopUnlessItRefuses()
	{
		CoreTests.StartGame();
		Popup option = Open(PopupManager.PopupType.Option);
		Popup terms = Open(PopupManager.PopupType.Terms);
		// Terms is on top and refuses the back button, so the call returns false and Terms stays
		// open.
		Assert.False(PM.TryClosePopupAtLast());
		Assert.True(terms.gameObject.activeSelf);

		// Once Terms closes itself, the back button reaches Option. The last call returns false
		// because nothing is left to close.
		terms.ClosePopup();
		Assert.True(PM.TryClosePopupAtLast());
		Assert.False(option.gameObject.activeSelf);
		Assert.False(PM.TryClosePopupAtLast());
	}

	[Fact]
	public void LoadingCountAndStrongBlur()
	{
		CoreTests.StartGame();
		// Loading is counted, so two adds need two CloseLoading calls before the popup goes
		// inactive.
		PM.AddLoading();
		PM.AddLoading();
		PM.CloseLoading();
		Assert.True(PM.IsActivePopup(PopupManager.PopupType.Loading));
		PM.CloseLoading();
		Assert.False(PM.IsActivePopup(PopupManager.PopupType.Loading));

		SuperBlur.SuperBlurFast blur = StageManager.Inst.goCameraBlur;
		Popup p = Open(PopupManager.PopupType.GamePause);
		Assert.Equal(StageManager.BlurType.Strong, p.blurType);
		// The blur only takes effect on a frame update, so one frame is stepped before the blur
		// component is checked.
		EngineHost.Step(1 / 30f);
		Assert.True(blur.enabled);
		Assert.Equal(2, blur.downsample);
		Assert.Equal(2, blur.iterations);
		Assert.Equal(1f, blur.interpolation);

		p.ClosePopup();
		EngineHost.Step(1 / 30f);
		Assert.False(StageManager.Inst.IsBlurOn());
	}

	[Fact]
	public void NoticeButtonsAnswerTheirNumber()
	{
		CoreTests.StartGame();
		List<int> answers = new List<int>();
		Popup.Callback cb = ret => answers.Add(ret);

		PM.AddNoticeSimple(Notice.Type.Ok, 1, cb);
		Notice n = (Notice)Find(PopupManager.PopupType.NoticeSimple);
		Assert.Equal(60, n.panelDepth);
		Assert.True(n.m_goButton[(int)Notice.Type.Ok].activeSelf);
		Assert.False(n.m_goButton[(int)Notice.Type.YesNo].activeSelf);
		// The same NoticeSimple instance shows every later notice, so n stays valid for the clicks
		// below without calling Find again.
		n.OnClickedOk();

		PM.AddNoticeSimple(Notice.Type.OkCancel, 1, cb);
		n.OnClickedCancel();
		PM.AddNoticeSimple(Notice.Type.YesNo, 1, cb);
		n.OnClickedYes();
		PM.AddNoticeSimple(Notice.Type.YesNo, 1, cb);
		n.OnClickedNo();
		PM.AddNoticeSimple(Notice.Type.OkClose, 1, cb);
		n.OnClickedClose();
		// Closed without a button (back button): the layout's least committing answer.
		PM.AddNoticeSimpleText(Notice.Type.YesNo, "text", cb);
		Assert.True(PM.TryClosePopupAtLast());

		// Answers in order: Ok gives 0, Cancel 1, Yes 2, No 3 and Close 4. The YesNo notice closed
		// by the back button answers 3, the same as No.
		Assert.Equal(new List<int> { 0, 1, 2, 3, 4, 3 }, answers);
		Assert.Equal(0, PM.activePopupCount);
	}

	[Fact]
	public void WaitingNoticeOpensAfterTheFirstCloses()
	{
		CoreTests.StartGame();
		List<string> answers = new List<string>();
		PM.AddNoticeSimple(Notice.Type.Ok, 1, ret => answers.Add("first"));
		// The final true makes this notice wait, so only the first one counts as active.
		PM.AddNoticeSimple(Notice.Type.Ok, 2, ret => answers.Add("second"), true);
		Notice n = (Notice)Find(PopupManager.PopupType.NoticeSimple);
		Assert.Equal(1, PM.activePopupCount);

		n.OnClickedOk();
		// After the first OK, the same object stays active and now shows the waiting notice.
		Assert.True(n.gameObject.activeSelf);
		Assert.Equal(1, PM.activePopupCount);
		n.OnClickedOk();
		Assert.Equal(new List<string> { "first", "second" }, answers);
		Assert.Equal(0, PM.activePopupCount);
	}

	[Fact]
	public void ProtocolAndAdErrorNoticesCallBack()
	{
		CoreTests.StartGame();
		int got = -1;
		PM.AddProtocolErrorNotice(1, 2, 3, ret => got = ret);
		Notice n = (Notice)Find(PopupManager.PopupType.NoticeSimple);
		Assert.True(n.m_goButton[(int)Notice.Type.Ok].activeSelf);
		n.OnClickedOk();
		Assert.Equal((int)Notice.ReturnNotice.Ok, got);

		got = -1;
		PM.AddShowAdErrorNotice("Loading Error", ret => got = ret);
		n.OnClickedOk();
		Assert.Equal((int)Notice.ReturnNotice.Ok, got);
	}

	[Fact]
	public void PlaySfxIndexesAndRefusals()
	{
		CoreTests.StartGame();
		SoundManager sm = SoundManager.Inst;
		int a = sm.PlaySfx(Const.SoundType.BoxHit);
		int b = sm.PlaySfx(Const.SoundType.BoxHit);
		Assert.True(a >= 0 && b >= 0 && a != b);
		Assert.True(sm.IsPlayingSfx(a));
		// A sound type outside the table is refused with -1.
		Assert.Equal(-1, sm.PlaySfx((Const.SoundType)99999));

		CSVSoundInfo info = CSVManager.Inst.soundInfo[(int)Const.SoundType.BoxHit];
		int oldMax = info.maxCount;
		try
		{
			// With a and b still playing, a limit of 2 refuses a third. Stopping a frees a place,
			// so the next play succeeds.
			info.maxCount = 2;
			Assert.Equal(-1, sm.PlaySfx(Const.SoundType.BoxHit));
			sm.StopSfx(a);
			Assert.False(sm.IsPlayingSfx(a));
			Assert.True(sm.PlaySfx(Const.SoundType.BoxHit) >= 0);

			// Unlimited: the rest of the pool fills, then every source is busy.
			info.maxCount = 0;
			// Two sources are busy here, b and the one just started, so the loop fills exactly
			// m_audioSfxCount - 2 sources.
			int played = 0;
			while (sm.PlaySfx(Const.SoundType.BoxHit) >= 0) played++;
			Assert.Equal(sm.m_audioSfxCount - 2, played);
		}
		finally
		{
			// The sound table is shared game data, so the limit is restored even when an assertion
			// fails.
			info.maxCount = oldMax;
		}

		sm.SetEnableSfx(false);
		UserData.Inst.userStuff.sfxOn = false;
		// This check runs after SetEnableSfx(false) as well as with sfxOn false. Because sfxOn =
		// true alone lets GameStart play on the next line, the user setting is what PlaySfx
		// follows here.
		Assert.Equal(-1, sm.PlaySfx(Const.SoundType.GameStart));
		UserData.Inst.userStuff.sfxOn = true;
		Assert.True(sm.PlaySfx(Const.SoundType.GameStart) >= 0);
	}

	[Fact]
	public void BgmAndBlockHitVolume()
	{
		CoreTests.StartGame();
		SoundManager sm = SoundManager.Inst;
		AudioSource bgm = GameObject.Find("AudioBgm").GetComponent<AudioSource>();
		sm.PlayBgm(Const.SoundType.BgmGameMain);
		Assert.True(bgm.isPlaying && bgm.loop);
		// A BGM clip is played through the SFX path here. Pausing stops both it and the real BGM,
		// and unpausing resumes both.
		int loopSfx = sm.PlaySfx(Const.SoundType.BgmLobbyMain);
		sm.SetPause(true);
		Assert.False(bgm.isPlaying);
		Assert.False(sm.IsPlayingSfx(loopSfx));
		sm.SetPause(false);
		Assert.True(bgm.isPlaying);
		Assert.True(sm.IsPlayingSfx(loopSfx));
		sm.PlayBgm(Const.SoundType.None);
		Assert.False(bgm.isPlaying);
		// BGM off: the clip is set for a later SetEnableBgm(true), but nothing plays.
		UserData.Inst.userStuff.bgmOn = false;
		sm.PlayBgm(Const.SoundType.BgmLobbyMain);
		Assert.False(bgm.isPlaying);
		Assert.Same(CSVManager.Inst.soundInfo[(int)Const.SoundType.BgmLobbyMain].clip, bgm.clip);

		BlockHitSoundOption o = sm.hitOption;
		o.checkIgnoreTime = 0.05f;
		o.checkHitPlayingCount = 2;
		o.checkVolumePercent = 20;
		// The second hit arrives in the same frame, inside checkIgnoreTime, so playingCount stays
		// at 1.
		sm.PlaySoundBlockHit();
		sm.PlaySoundBlockHit();
		Assert.Equal(1, o.playingCount);
		for (int i = 0; i < 3; i++)
		{
			EngineHost.Step(0.1f);
			sm.PlaySoundBlockHit();
		}
		// 3 hits overlapping before the 4th: one full group of 2 -> 80 %.
		Assert.Equal(0.8f, o.volume, 3);
		Assert.Equal(4, o.playingCount);

		// Ten seconds outlast every hit sound, so the count and the volume sum both return to
		// zero.
		EngineHost.Run(10f);
		Assert.Equal(0, o.playingCount);
		Assert.Equal(0f, o.volumeSum, 3);
	}
}
