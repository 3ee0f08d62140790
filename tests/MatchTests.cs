using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Matches (jobs G1-G3): the opponent's events, the replay of its board, the computer opponent.
/// </summary>
public class MatchTests
{
	/// <summary>
	/// The lobby, then the training popup's button: a match of the slot type against the computer.
	/// </summary>
	static void StartTraining(string button)
	{
		CoreTests.StartGame();
		PopupManager.Inst.AddPopup(new PopupParam(PopupManager.PopupType.TrainingMode));
		TrainingModePopup popup = (TrainingModePopup)PopupManager.Inst.GetPopup(PopupManager.PopupType.TrainingMode);
		popup.SendMessage(button);
		CoreTests.RunUntil(() => StageManager.Inst.currStage == StageManager.StageType.Game && GameStage.Inst.gameSlotMySelf.isPlaying, 10f);
	}

	static void RunUntil(System.Func<bool> done, float maxSeconds)
	{
		for (float t = 0; t < maxSeconds && !done(); t += 0.1f)
		{
			EngineHost.Step(0.1f);
		}
		Assert.True(done(), "condition not reached in " + maxSeconds + " s; errors: " + string.Join(" | ", EngineHost.Errors));
	}

	[Fact]
	public void G3_TrainingFFA2PlaysTheComputerUntilItLoses()
	{
		StartTraining("OnClickedFFA2");
		GameStage stage = GameStage.Inst;
		Assert.Equal(Const.GameMode.PVPAI, stage.gameMode);
		Assert.Equal(GameSlotType.SlotType.FFA2, stage.slotType);
		GameSlotOther ai = (GameSlotOther)stage.gameSlots[1];
		Assert.Same(stage.m_gameSlotOther[1], ai);
		Assert.Equal(GameSlot.State.Empty, stage.gameSlots[2].state);
		Assert.Equal(GameSlot.State.Empty, stage.gameSlots[3].state);

		RunUntil(() => ai.state == GameSlot.State.Lose, 600f);
		Assert.Equal(2, ai.rank);
		Assert.Equal(GameSlot.State.Win, stage.gameSlotMySelf.state);
		Assert.True(ai.blockList.IsGameOver());

		RunUntil(() => PopupManager.Inst.IsActivePopup(PopupManager.PopupType.PvpGameWin), 5f);
		Assert.Empty(EngineHost.Errors);
	}
}
