using Assets.Game.Scripts.GameLogic;
using Assets.Game.Scripts.GameLogic.Buff;
using Assets.Game.Scripts.GameLogic.Prop;
using Assets.Game.Scripts.GameLogic.Scene;
using Assets.Game.Scripts.GameLogic.State;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>Rules the match jobs rest on: states, damage, kills, props, resurrection, resurrection without a loaded or finished video.</summary>
public class FightRuleTests
{
	/// <summary>A quick match with no computer top-up.</summary>
	static GameSession Match()
	{
		var s = new GameSession().ToMatch();
		PhotonNetwork.room.SetIsMakeUpComputerProp(false);
		return s;
	}

	/// <summary>A still computer foe right of the local hero, away from props, once both shields wore off.</summary>
	static Role Foe(GameSession s, int kill)
	{
		var me = Role.LocalRole;
		me.transform.position = new Vector3(1.5f, 0, -1.5f);
		me.isLeftFacing = false;
		var foe = PhotonNetwork.InstantiateSceneObject("Role0", new Vector3(3f, 0, -1.5f), Quaternion.identity, 0, new object[] { "Foe" }).GetComponent<Role>();
		Host.Step();
		foe.fsmSystem.globalState = null;
		s.Run("wait 5");
		foe.kill = kill;
		return foe;
	}

	static void Hit(Role attacker)
	{
		attacker.controller.AttackOneSegmentsTrigger.SetEnable(true);
		Host.Step();
		attacker.controller.AttackOneSegmentsTrigger.SetEnable(false);
		Host.Step();
	}

	// Transitions follow the current state's map; one the state lacks, or an unknown state, is ignored.
	[Fact]
	public void StateMachineTransitions()
	{
		using var s = new GameSession().ToMatch();
		var me = Role.LocalRole;
		Assert.Equal(StateID.Idle, me.GetCurrentStateID());
		me.PerformTransition(TransitionID.ActionComplete);
		me.fsmSystem.ChangeCurrentState(StateID.Global);
		Assert.Equal(StateID.Idle, me.GetCurrentStateID());
		me.PerformTransition(TransitionID.Attack);
		me.PerformTransition(TransitionID.Attack);
		Assert.Equal(StateID.AttackTwoSegments, me.GetCurrentStateID());
		me.PerformTransition(TransitionID.Dodge);
		Assert.Equal(StateID.AttackTwoSegments, me.GetCurrentStateID());
		me.fsmSystem.ChangeCurrentState(StateID.Dodge);
		me.PerformTransition(TransitionID.Gethit);
		me.PerformTransition(TransitionID.Attack);
		Assert.Equal(StateID.Bash, me.GetCurrentStateID());
		me.fsmSystem.ChangeCurrentState(StateID.FallDown);
		me.PerformTransition(TransitionID.ActionComplete);
		Assert.Equal(StateID.StandUp, me.GetCurrentStateID());
		me.fsmSystem.ChangeCurrentState(StateID.Death);
		foreach (TransitionID t in System.Enum.GetValues(typeof(TransitionID)))
			me.PerformTransition(t);
		Assert.Equal(StateID.Death, me.GetCurrentStateID());
	}

	// Hits over 0.5 s apart never add up; quick ones reaching the threshold knock down; no damage while down or shielded.
	[Fact]
	public void ContinuousInjuryAndUntouchable()
	{
		using var s = Match();
		var foe = Foe(s, 0);
		var me = Role.LocalRole;
		me.model.criticalChance = 0;
		for (int i = 0; i < 4; i++)
			s.Run("key J 0.05", "wait 0.6");
		Assert.Equal((110, StateID.Idle), (foe.hp, foe.GetCurrentStateID()));
		Hit(me);
		Hit(me);
		Assert.Equal(StateID.Idle, foe.GetCurrentStateID());
		Hit(me);
		Host.Step();
		Assert.Equal((80, StateID.FallDown), (foe.hp, foe.GetCurrentStateID()));
		Hit(me);
		Assert.Equal(80, foe.hp);
		s.Run("wait 2");
		Assert.Equal(StateID.Idle, foe.GetCurrentStateID());
		foe.SetBuffType(BuffType.Invincible);
		Hit(me);
		Assert.Equal(80, foe.hp);
	}

	// A kill gives half the victim's kills (rounded); the killer sees the tip.
	[Fact]
	public void KillReward()
	{
		using var s = Match();
		var foe = Foe(s, 6);
		var me = Role.LocalRole;
		foe.hp = 5;
		Hit(me);
		Assert.Equal(3, me.kill);
		Assert.Contains("text_TipsKill: Foe", s.Screen());
		Assert.Contains("text_Kill: 3", s.Run("wait 1", "screen"));
	}

	static string Die(GameSession s)
	{
		Role.LocalRole.hp = 0;
		return s.Run("wait 3.5", "screen");
	}

	// Once eaten the prop waits its whole interval, respawns on a spawn point, can't be eaten for a second, nor by a role in its debut.
	[Fact]
	public void PropPickUpAndRespawn()
	{
		using var s = Match();
		var me = Role.LocalRole;
		var prop = Object.FindObjectsOfType<RandomProp>()[0];
		var away = new Vector3(0, 0, 6);
		me.transform.position = away;
		s.Run(prop.state == RandomProp.PropState.Normal ? "wait 3" : "wait 11");
		me.transform.position = prop.transform.position;
		Host.Step();
		Assert.Equal(RandomProp.PropState.Disappear, prop.state);
		s.Run("wait 9.6");
		Assert.False(prop.propGraphics.activeSelf);
		s.Run("wait 0.6");
		Assert.Equal(RandomProp.PropState.Normal, prop.state);
		Assert.Contains(prop.transform.position, prop.points);
		me.transform.position = away;
		Host.Step();
		me.transform.position = prop.transform.position;
		Host.Step();
		Assert.Equal(RandomProp.PropState.Normal, prop.state);
		me.transform.position = away;
		s.Run("wait 1");
		var debut = PhotonNetwork.InstantiateSceneObject("Role0", prop.transform.position, Quaternion.identity, 0, new object[] { "Foe" }).GetComponent<Role>();
		s.Run("wait 0.5");
		Assert.Equal((StateID.Debut, RandomProp.PropState.Normal), (debut.GetCurrentStateID(), prop.state));
		me.transform.position = prop.transform.position;
		Host.Step();
		Assert.Equal(RandomProp.PropState.Disappear, prop.state);
	}

	// A rewarded video closed before its reward is no resurrection: the match ends.
	[Fact]
	public void VideoClosedBeforeRewardEndsMatch()
	{
		using var s = Match();
		MobileAds.closeBeforeRewardForTest = true;
		Die(s);
		Assert.Contains("text_RankTitle", s.Run("tap rewardVideo/but_Play", "wait 3", "screen"));
		Assert.True(Role.LocalRole == null);
	}

	// A rewarded video that fails to load means no offer: the next death ends the match.
	[Fact]
	public void NoResurrectionWithoutLoadedVideo()
	{
		using var s = Match();
		MobileAds.failToLoadForTest = true;
		Die(s);
		s.Run("tap rewardVideo/but_Play", "wait 3");
		Assert.Equal(StateID.Idle, Role.LocalRole.GetCurrentStateID());
		Assert.DoesNotContain("text_Countdown", Die(s));
		Assert.Equal(1, GameManager.Instance.allowedResurrectionNumber);
		Assert.Contains("text_RankTitle", s.Run("wait 3", "screen"));
	}
}
