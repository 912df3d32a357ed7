using System;
using Newtonsoft.Json.Linq;
using Vellatix;
using Vellatix.Dirt;
using Xunit;

/// <summary>
/// Challenges (J39) through the booted game. The stand-in server answers what the real one would
/// (profile changes, rewards) where a job needs it.
/// </summary>
[Collection("Game")]
public class ModesTests
{
	readonly GameFixture _game;

	public ModesTests(GameFixture game)
	{
		_game = game;
	}

	// Boots and logs in with these profile keys added to the server's profile; waits for the commands
	// the start sends itself (one foreground command runs at a time).
	void Login(JObject profile)
	{
		_game.Boot();
		_game.server.seed.Merge(profile);
		_game.RunUntil(() => AppModules.GetInstance<ServerProfile>().isLoggedIn, 60, "logged in");
		Idle();
	}

	void Idle()
	{
		_game.Run(0.5f);
		_game.RunUntil(() => !GameServer.instance.executedCommands.Any(), 10, "no command running");
	}

	// Runs frames until the server got that command; its data.
	JObject Sent(string command, float seconds = 10)
	{
		_game.RunUntil(() => _game.server.Received(command).Length > 0, seconds, command + " sent");
		return _game.server.Received(command)[0];
	}

	void WaitShown(string popup)
	{
		var info = DB.GetItem<GUIPopupInfo>(popup);
		_game.RunUntil(() => GUIPopups.instance.GetState(info) == GUIModuleState.Ready, 10, popup + " shown");
	}

	[Fact]
	public void J39_Achievements_CounterCompletesChallengeAndRewardIsClaimed()
	{
		Login(new JObject());
		var group = DB.GetItem<GameAchievementGroupInfo>("achievement_group_1");
		var rides = (LocalGameCounter)DB.GetItem<GameCounterInfo>("rides_today").GetCounter();
		rides.AddCount(1);
		WaitShown("AchievementUnlockedPopup");
		var view = UnityEngine.Object.FindObjectOfType<GUIViewAchievementUnlocked>();
		Assert.Same(group, view.groupInfo);
		Assert.True(group.GetCompoment<GameAchievementGroupInfo, GameAchievementGroup>().hasReward);

		AchievementModule.instance.GetRewards(DB.GetItem<GameAchievementInfo>("achievement_1_1"));
		Assert.Equal("achievement_1_1", (string)Sent("getAchievementReward")["item"]);
	}
}
