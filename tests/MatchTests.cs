/*
 * Drives a booted game through typed commands ("wait", "tap", "key", "drag", "type", "screen") and
 * checks role states, the printed log and the screen dump. Duel, Foe and Attack build a controlled
 * fight: Duel keeps computers and the prop out, Foe spawns a named computer fighter and waits it
 * out of its debut, and Attack lines the two up and records the foe frame by frame. Each test owns
 * its GameSession through using, so Dispose resets the network and host before the next one. Hero
 * and the singletons are static, which is why the session disables test parallelization.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Game.Scripts.GameLogic;
using Assets.Game.Scripts.GameLogic.Buff;
using Assets.Game.Scripts.GameLogic.Effect;
using Assets.Game.Scripts.GameLogic.Prop;
using Assets.Game.Scripts.GameLogic.State;
using ELROREL.Core;
using ELROREL.Core.Helper;
using ELROREL.UI.Tween;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The match, its end, saved data and the framework's own calls.</summary>
public class MatchTests
{
	/// <summary>
	/// Read anew on every use, so after a death or a resurrection it is whichever local role exists
	/// now, or null.
	/// </summary>
	static Role Hero => Role.LocalRole;

	/// <summary>A quick match kept to the hero and the test's own fighter: no top-up, no prop.</summary>
	static GameSession Duel()
	{
		var s = new GameSession();
		// The nickname Hero1 is what the HUD test later finds on the nameplate and leaderboard.
		s.Run("wait 4", "type input_Nickname Hero1", "tap but_StartGame", "wait 5");
		PhotonNetwork.room.SetIsMakeUpComputerProp(false);
		// Disabling the only prop keeps pick-ups from changing hp or shields mid-fight.
		Object.FindObjectsOfType<RandomProp>()[0].gameObject.SetActive(false);
		return s;
	}

	/// <summary>A computer fighter in front of the hero, past its debut and shield.</summary>
	static Role Foe(GameSession s)
	{
		// The instantiation data gives the fighter the nickname "Dummy", which the log and HUD
		// assertions match on.
		var go = PhotonNetwork.InstantiateSceneObject("Role0", Vector3.zero, Quaternion.identity, 0, new object[] { "Dummy" });
		s.Run("wait 4.2");
		return go.GetComponent<Role>();
	}

	/// <summary>Shields the hero, waits till both can fight, puts the foe in front and runs the commands; the foe's state, x and facing each step.</summary>
	static List<(StateID state, float x, float facing)> Attack(GameSession s, Role foe, params string[] lines)
	{
		Hero.SetBuffType(BuffType.Invincible);
		foe.currentDodgeCD = 0;
		// At most 60 steps of 0.05 s, so about 3 s; if the condition is never met the attack still
		// runs. The `is` pattern binds before &&, so the hero must be Idle or Movement and the foe
		// damageable.
		for (int i = 0; i < 60 && !(Hero.GetCurrentStateID() is StateID.Idle or StateID.Movement && foe.IsCanDamage()); i++) s.Run("wait 0.05");
		// 1.2 units along the hero's facing puts the foe inside the reach of its first attack.
		foe.controller.myTransform.position = Hero.controller.myTransform.position + Hero.GetRoleDirection() * 1.2f;
		var seen = new List<(StateID, float, float)>();
		// The 30 extra 0.05 s waits record 1.5 s after the last command, long enough to see a
		// knockdown and the stand-up.
		foreach (var line in lines.Concat(Enumerable.Repeat("wait 0.05", 30)))
		{
			s.Run(line);
			// Unity's bool conversion makes a destroyed foe false, so steps after a kill add
			// nothing.
			if (foe) seen.Add((foe.GetCurrentStateID(), foe.controller.myTransform.position.x, foe.GetRoleDirection().x));
		}
		return seen;
	}

	static string Text(GameSession s, string path) => s.Find<Text>(path).text;

	static void Die(GameSession s, string answer)
	{
		Hero.hp = 0;
		// 3.5 s brings up the resurrection offer; the answer is then given and 3 s more lets it
		// play out.
		s.Run("wait 3.5", answer, "wait 3");
	}

	[Fact] // 11
	public void FightMovesDodgesHitsKnocksDownAndKills()
	{
		using var s = Duel();
		var t = Hero.controller.myTransform;
		var x = t.position.x;
		s.Run("key D 0.5");
		Assert.True(t.position.x > x + 1 && !Hero.isLeftFacing);
		x = t.position.x;
		s.Run("drag joystick -100 0 0.5");
		Assert.True(t.position.x < x - 1 && Hero.isLeftFacing);
		s.Run("tap but_Dodge");
		Assert.Equal(StateID.Dodge, Hero.GetCurrentStateID());
		// A second dodge 0.6 s later is refused while the cooldown runs, and the cooldown text
		// shows.
		s.Run("wait 0.6", "tap but_Dodge");
		Assert.NotEqual(StateID.Dodge, Hero.GetCurrentStateID());
		Assert.NotEqual("", Text(s, "but_Dodge/text_CD"));
		// The 3 s wait outlasts the dodge cooldown; K then J within 0.2 s turns into a Bash.
		s.Run("wait 3", "key K", "wait 0.2", "key J", "wait 0.1");
		Assert.Equal(StateID.Bash, Hero.GetCurrentStateID());
		s.Run("wait 1", "tap but_Attack", "wait 0.2", "key J", "wait 0.3", "key J", "wait 0.45");
		Assert.Equal(StateID.AttackThreeSegments, Hero.GetCurrentStateID());
		var foe = Foe(s);
		// A critical chance of 1 makes every hit critical, so the next hit is predictable: 20
		// damage takes the foe from 150 to 130.
		Hero.model.criticalChance = 1;
		Attack(s, foe, "key J", "wait 0.25", "screen");
		Assert.Equal(130, foe.hp);
		Assert.Contains("player:Dummy target(viewID):1001 damage=20 crit=True", s.log.ToString());
		Assert.Contains("UIDamageValueCrit(Clone)/text_Damage: 暴击20", s.log.ToString());
		// The popup was printed by the "screen" command inside Attack; by now the extra waits have
		// removed it.
		Assert.DoesNotContain("UIDamageValue", s.Screen());
		var steps = Attack(s, foe, "key J", "wait 0.2", "key J", "wait 0.2", "key J");
		var down = steps.Where(f => f.state == StateID.FallDown).ToList();
		// Example: the foe faces left (-1) and slides from x=2 to x=3, so 1 × -1 = -1 < -0.5.
		Assert.True((down.Last().x - down.First().x) * down[0].facing < -0.5f); // faces the hero, thrown back away from it
		Assert.Contains(StateID.StandUp, steps.Select(f => f.state));
		foe.hp = 1;
		Attack(s, foe, "key J");
		// One hit on 1 hp destroys the foe object, leaving a tombstone behind.
		Assert.False(foe);
		Assert.Equal(1, Hero.kill);
		Assert.Contains(Object.FindObjectsOfType<Transform>(), o => o.name == "Tombstone(Clone)");
	}

	[Fact] // 12
	public void ComputersTopUpToNineAndFight()
	{
		using var s = new GameSession().ToMatch();
		int most = 0;
		bool hunted = false, hurt = false;
		for (int i = 0; i < 90; i++)
		{
			// Resetting everyone's hp to 999 every second keeps anyone from dying, so the count
			// can reach its top.
			Role.RoleList.ForEach(r => r.hp = 999);
			s.Run("wait 1");
			most = System.Math.Max(most, Role.RoleList.Count);
			// Flags stay true once any second shows a computer with a target or a damaged
			// non-hero.
			hunted |= Role.RoleList.Any(r => r.computerTarget != null);
			hurt |= Role.RoleList.Any(r => r != Hero && r.hp < r.model.healthPoint);
		}
		Assert.Equal(9, most);
		Assert.True(hunted && hurt);
	}

	[Fact] // 13
	public void PropGivesShieldOrRecoveryAndComesBack()
	{
		using var s = new GameSession().ToMatch();
		var prop = Object.FindObjectsOfType<RandomProp>().Single();
		s.Run("wait 1");
		Assert.True(prop.propGraphics.activeSelf);
		Hero.hp = 10;
		foreach (var gap in new[] { 6, 0 })
		{
			// Stepping 6 units off first and then onto the prop makes the pick-up come from
			// arriving there.
			Hero.controller.myTransform.position = prop.myTransform.position + new Vector3(gap, 0, 0);
			s.Run("wait 0.1");
		}
		Assert.Contains("PunRPC_Role_GetProp", s.log.ToString());
		// Either recovery (10 → 85) or the shield, since the prop's effect is random.
		Assert.True(Hero.hp == 85 || Hero.GetBuffType() == BuffType.Invincible);
		Assert.False(prop.propGraphics.activeSelf);
		// Ten seconds covers the prop's respawn interval.
		s.Run("wait 10");
		Assert.True(prop.propGraphics.activeSelf);
		PhotonNetwork.LeaveRoom(); // as a client that is not the master, receiving the shown prop's state
		s.Run("wait 1.5");
		// Three identical Normal states must not replay the build sound.
		for (int i = 0; i < 3; i++) prop.OnPhotonSerializeView(new PhotonStream(false, new object[] { (byte)RandomProp.PropState.Normal, prop.myTransform.position }), default);
		Assert.DoesNotContain(ManagerHolder.ManagerObject.GetComponents<AudioSource>(), a => a.clip == prop.sound_Build && a.isPlaying);
	}

	[Fact] // 14
	public void HudShowsTheMatch()
	{
		using var s = Duel();
		var bot = Foe(s);
		// The life time counts from the hero's spawn, several seconds before this point.
		Assert.True(int.Parse(Text(s, "UIGame/text_LifeTime")) >= 6);
		Assert.Equal("0ms", Text(s, "text_Ping"));
		Assert.Contains("text_LeaderBoardNames/0: Hero1", s.Screen());
		Assert.Contains("UIGameRoleInfo(Clone)/text_Nickname: Hero1", s.Screen());
		Assert.Equal("<color=#ff0000>Dummy</color>加入战斗", Text(s, "text_JoinGame"));
		bot.kill = 5;
		// 40 units away is off screen, so an arrow points to the bot, marked king while it leads
		// with 5 kills.
		bot.controller.myTransform.position = Hero.controller.myTransform.position + new Vector3(40, 0, 0);
		s.Run("wait 1.1");
		Assert.Contains("arrow/direction/king", s.Screen());
		Assert.Contains("text_LeaderBoardNames/0: Dummy", s.Screen());
		bot.hp = 1;
		Attack(s, bot, "key J");
		Assert.Equal("2", Text(s, "UIGame/text_Kill")); // half the victim's kills, rounded
		Assert.Equal(bot.nickname, Text(s, "tips_Kill/text_TipsKill"));
		s.Run("tap but_Expression", "tap expression2");
		Assert.Contains("UIGameRoleInfo(Clone)/expression [expression2]", s.Screen());
		// The expression button stays hidden 4.5 s after use and is back by 5.1 s.
		Assert.Contains("error: not on screen", s.Run("wait 4.5", "tap but_Expression"));
		Assert.DoesNotContain("error", s.Run("wait 0.6", "tap but_Expression", "tap but_CloseExpressionPanel"));
		// Continue only closes the settings panel; Exit returns to the menu.
		s.Run("tap but_Settings", "tap but_Continue");
		Assert.DoesNotContain("panel_Settings", s.Screen());
		s.Run("tap but_Settings", "tap but_Exit", "wait 1");
		Assert.Contains("but_StartGame", s.Screen());
	}

	[Theory] // 15
	[InlineData("tap but_Close")]
	[InlineData("wait 6")]
	[InlineData("tap but_Play")]
	public void DeathOffersResurrectionTwiceAtMost(string answer)
	{
		using var s = new GameSession().ToMatch();
		Hero.hp = 0;
		s.Run("wait 3.5");
		Assert.Contains("rewardVideo/text_Countdown: 5", s.Screen());
		s.Run(answer, "wait 3");
		if (answer.Contains("Play"))
		{
			Assert.NotNull(Hero);
			// A second watched video resurrects again; the third death gets no offer.
			Die(s, "tap but_Play");
			Assert.NotNull(Hero);
			Hero.hp = 0;
			s.Run("wait 3.5");
			Assert.DoesNotContain("rewardVideo", s.Screen());
			s.Run("wait 3");
		}
		Assert.Contains("UIResult/text_Rank", s.Screen());
	}

	[Fact] // 16 and 17
	public void ResultShowsTheMatchAndExits()
	{
		using var s = new GameSession().ToMatch();
		Hero.kill = 3;
		Die(s, "tap but_Close");
		s.Run("wait 2");
		var screen = s.Screen();
		Assert.Contains("text_Kill: 击败了3个玩家", screen);
		// On a fresh save the best is 0, so 3 kills also mark a new best.
		Assert.Contains("text_HistoryKill: 历史最佳0", screen);
		Assert.Contains("UIResult/historyBest", screen);
		Assert.Matches("text_LifeTime: 生存了[0-9]+秒", screen);
		Assert.Contains("短命鬼", screen);
		Assert.Contains("text_Rank: 第1名", screen);
		Assert.Contains("最强扛把子", screen);
		Assert.Contains("ReportScore score=3 board=com.brawler.leaderboard.kill", s.log.ToString());
		Assert.Contains("[SocialHelper]:ShowLeaderBoard", s.Run("tap but_LeaderBoard"));
		s.Run("tap UIResult/but_Exit", "wait 1");
		Assert.Contains("but_StartGame", s.Screen());
		Assert.DoesNotContain("UIResult", s.Screen());
	}

	[Fact] // 18
	public void SavedDataSurvivesARestart()
	{
		using var s = new GameSession();
		s.Run("wait 4", "type input_Nickname Keeper", "tap but_StartGame", "wait 5");
		Hero.kill = 2;
		Die(s, "tap but_Close");
		// Restart reboots on the same prefs file, so nickname, best kill and play count must come
		// from disk.
		s.Restart().ToMenu();
		Assert.Contains("input_Nickname <Keeper>", s.Screen());
		var data = LocalDataHelper.Instance.data;
		Assert.Equal((2, 1), (data.bestKill, data.playTimes));
	}

	[Fact] // 19
	public void FrameworkCallsWork()
	{
		using var s = new GameSession().ToMenu();
		var ui = ManagerHolder.GetUIManager;
		var result = ui.Open<Assets.Game.Scripts.UI.UIResult>("UIResult");
		// Opening an open panel returns the same instance.
		Assert.Same(result, ui.Open<Assets.Game.Scripts.UI.UIResult>("UIResult"));
		// Closing with false hides the panel and keeps it for reuse; Close on the object destroys
		// it.
		ui.Close("UIResult", false);
		s.Run("wait 0.1");
		Assert.False(result.gameObject.activeSelf);
		Assert.Same(result, ui.Open<Assets.Game.Scripts.UI.UIResult>("UIResult"));
		ui.Close(result);
		s.Run("wait 0.1");
		Assert.False(result);
		int ticks = 0;
		// Interval 0.5 s with a count of 3: in 2 s the callback runs three times, not four.
		ManagerHolder.GetTimeManager.timerManager.Regist(t => ticks++, 0.5f, 3);
		s.Run("wait 2");
		Assert.Equal(3, ticks);
		string said = null;
		ui.GetAlert().Show("A", () => said = "ok");
		var scale = ui.GetAlert().tween_Scale.transform;
		s.Run("wait 0.05");
		// The alert scales in from below 1 and reaches exactly one before the tap.
		Assert.True(scale.localScale.x < 1);
		s.Run("wait 0.5", "tap UIAlert/but_Confirm");
		Assert.Equal((Vector3.one, "ok"), (scale.localScale, said));
		// A Show called from a confirm callback opens a new alert rather than being closed by the
		// first.
		ui.GetAlert().Show("A", () => ui.GetAlert().Show("A2", () => said = "chained"));
		s.Run("tap UIAlert/but_Confirm");
		Assert.Contains("UIAlert/tex_Content: A2", s.Screen());
		s.Run("tap UIAlert/but_Confirm");
		Assert.Equal("chained", said);
		var group = Object.Instantiate(Host.LoadPrefab("Game/Prefabs/UIDamageValueNormal")).GetComponent<UITweenGroup>();
		bool played = false;
		group.onFinished += g => played = true;
		group.Play();
		s.Run("wait 1");
		Assert.True(played);
		// Confirm and cancel callbacks each chain into a new dialog; both paths end with no dialog
		// left.
		ui.GetConfirm().Show("B", () => ui.GetConfirm().Show("B2", () => said = "yes"), () => ui.GetConfirm().Show("B3", null, () => said = "no"));
		s.Run("tap UIConfirm/but_Confirm");
		Assert.Contains("UIConfirm/tex_Content: B2", s.Screen());
		s.Run("tap UIConfirm/but_Confirm");
		Assert.Equal("yes", said);
		ui.GetConfirm().Show("B", null, () => ui.GetConfirm().Show("B3", null, () => said = "no"));
		s.Run("tap UIConfirm/but_Cancel", "tap UIConfirm/but_Cancel");
		Assert.Equal("no", said);
		Assert.DoesNotContain("UIConfirm/", s.Screen());
		var fx = EffectObjectPool.Instance.GetEffectObject("effect-hit01", Vector3.one, Quaternion.identity);
		Assert.True(fx.gameObject.activeSelf);
		s.Run("wait 3");
		Assert.False(fx.gameObject.activeSelf);
		// The pool deactivated the effect after 3 s and hands the same instance back.
		Assert.Same(fx, EffectObjectPool.Instance.GetEffectObject("effect-hit01", Vector3.zero, Quaternion.identity));
		// Language 2 makes the lookup return the Chinese string for the English key.
		LocalDataHelper.Instance.data.language = 2;
		Assert.Equal("连接服务器中...", LanguageHelper.Instance.GetString("Connecting to server..."));
		var clip = GlobalRes.Instance.GetAudioClip("sound-swing01");
		ManagerHolder.GetSoundManager.PlayEffect(clip);
		Assert.Contains(ManagerHolder.ManagerObject.GetComponents<AudioSource>(), a => a.clip == clip && a.isPlaying);
		bool? watched = null;
		// GameSession clears both ad failure flags, so the video loads and rewards within the 1 s
		// wait.
		AdsHelper.Instance.ShowRewardBasedVideoAd((ok, msg) => watched = ok);
		s.Run("wait 1");
		Assert.True(watched);
	}
}
