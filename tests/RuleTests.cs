using System;
using System.Collections.Generic;
using Assets.Game.Scripts.Module;
using Assets.Game.Scripts.UI;
using ELROREL.Core;
using ELROREL.Core.Helper;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Rules the menu jobs rest on: timers, UI cache, saved data, validation, sign-in, result titles, store.</summary>
public class RuleTests
{
	// Interval, repeat count, endless repeat, removal by timer and by callback, pause and play.
	[Fact]
	public void TimersTickByIntervalCountRemoveAndPause()
	{
		using var s = new GameSession().ToMenu();
		var tm = ManagerHolder.GetTimeManager.timerManager;
		int twice = 0, endless = 0, removed = 0, byCallback = 0;
		Action<Timer> shared = t => byCallback++;
		tm.Regist(t => twice++, 0.5f, 2);
		tm.Regist(t => endless++, 0.5f, -1);
		var gone = tm.Regist(t => removed++, 0.5f, -1);
		tm.Regist(shared, 0.5f, -1);
		tm.Regist(shared, 0.5f, -1);
		Host.Run(0.7f);
		Assert.Equal(new[] { 1, 1, 1, 2 }, new[] { twice, endless, removed, byCallback });
		tm.Remove(gone);
		tm.Remove(shared);
		tm.Pause();
		Host.Run(2f);
		Assert.Equal(new[] { 1, 1 }, new[] { twice, endless });
		tm.Play();
		Host.Run(1.6f);
		Assert.Equal(new[] { 2, 4, 1, 2 }, new[] { twice, endless, removed, byCallback });
		int before = tm.count;
		tm.Regist(t => twice++, 1f, 0);
		Host.Step();
		Assert.Equal(before, tm.count);
		Assert.Equal(2, twice);
	}

	// Open under another type gives null; Close(ui, false) keeps it cached, Close(name) drops it; one outside the cache is always destroyed.
	[Fact]
	public void UIManagerCachesAndCloses()
	{
		using var s = new GameSession().ToMenu();
		var ui = ManagerHolder.GetUIManager;
		var shop = ui.Open<UIShop>("UIShop");
		Assert.Null(ui.Open<UISettings>("UIShop"));
		ui.Close(shop, false);
		Host.Step();
		Assert.Same(shop, ui.Open<UIShop>("UIShop"));
		ui.Close("UIShop");
		Host.Step();
		Assert.True(shop == null);
		var again = ui.Open<UIShop>("UIShop");
		Assert.NotSame(shop, again);
		ui.Close(again);
		var loose = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UISettings")).GetComponent<UISettings>();
		ui.Close(loose, false);
		Host.Step();
		Assert.True(again == null && loose == null);
	}

	// CleanupDisableUICache destroys hidden cached screens and keeps shown ones.
	[Fact]
	public void CleanupDropsOnlyHiddenScreens()
	{
		using var s = new GameSession().ToMenu();
		var ui = ManagerHolder.GetUIManager;
		var shop = ui.Open<UIShop>("UIShop");
		var settings = ui.Open<UISettings>("UISettings");
		ui.Close("UIShop", false);
		ui.CleanupDisableUICache();
		Host.Step();
		Assert.True(shop == null);
		Assert.Same(settings, ui.Open<UISettings>("UISettings"));
		Assert.NotNull(ui.Open<UIShop>("UIShop"));
	}

	// First start: default hero owned and selected, sound on, a listed random nickname saved and sent.
	[Fact]
	public void FirstStartDefaults()
	{
		using var s = new GameSession().ToMenu();
		var d = LocalDataHelper.Instance.data;
		Assert.Equal(new List<int> { 0 }, d.ownRoleIDList);
		Assert.Equal(0, d.selectRoleID);
		Assert.True(d.isEnableListener);
		Assert.Equal(0, d.playTimes + d.bestKill + d.bestLifeTime + d.nextSignInTime);
		Assert.Contains(d.nickname, Resources.Load<TextAsset>("nickname").text.Split(','));
		Assert.Equal(d.nickname, PhotonNetwork.playerName);
		Assert.Equal(d.nickname, JsonUtility.FromJson<LocalData>(PlayerPrefs.GetString(LocalDataHelper.DATA_KEY)).nickname);
	}

	// Every saved field comes back after a restart; unreadable saved data gives the defaults.
	[Fact]
	public void SavedDataRoundTripAndUnreadable()
	{
		using var s = new GameSession().ToMenu();
		var d = LocalDataHelper.Instance.data;
		d.nickname = "Zed"; d.ownRoleIDList.Add(4); d.selectRoleID = 4; d.isEnableListener = false;
		d.playTimes = 3; d.bestKill = 7; d.bestLifeTime = 99; d.nextSignInTime = 1234567890123L; d.language = 1;
		LocalDataHelper.Instance.WriteData();
		s.Restart().ToMenu();
		d = LocalDataHelper.Instance.data;
		Assert.Equal(("Zed", 4, false, 3, 7, 99, 1234567890123L, 1), (d.nickname, d.selectRoleID, d.isEnableListener, d.playTimes, d.bestKill, d.bestLifeTime, d.nextSignInTime, d.language));
		Assert.Equal(new List<int> { 0, 4 }, d.ownRoleIDList);
		Assert.Equal(0f, AudioListener.volume);
		PlayerPrefs.SetString(LocalDataHelper.DATA_KEY, "{not json");
		s.Restart().ToMenu();
		d = LocalDataHelper.Instance.data;
		Assert.Equal(new List<int> { 0 }, d.ownRoleIDList);
		Assert.True(d.isEnableListener);
		Assert.NotEqual("Zed", d.nickname);
	}

	// A bad word anywhere in a longer name, in any case, is refused; a clean name is kept.
	[Fact]
	public void NicknameBadWordInsideLongerName()
	{
		using var s = new GameSession().ToMenu();
		s.Run("type input_Nickname Bob");
		foreach (var name in new[] { "xxFuCkxx", "大侠傻逼王" })
		{
			Assert.Contains("昵称不能包含非法词语！", s.Run("type input_Nickname " + name, "screen"));
			Assert.Equal("Bob", s.Find<InputField>("input_Nickname").text);
			s.Run("tap UIAlert/but_Confirm");
		}
		s.Run("type input_Nickname 小明Shi");
		Assert.Equal(("小明Shi", "小明Shi"), (LocalDataHelper.Instance.data.nickname, PhotonNetwork.playerName));
	}

	// With a later sign-in hero owned the earlier one is still given, and all-claimed outranks the cool-down.
	[Fact]
	public void SignInSkipsOwnedHeroes()
	{
		using var s = new GameSession().ToMenu();
		LocalDataHelper.Instance.data.ownRoleIDList.Add(2);
		s.Run("tap UILogin/but_SignIn");
		var signIn = s.Find<UISignIn>("ui_SignIn");
		Assert.Equal((false, true), (signIn.image_Gets[0].activeSelf, signIn.image_Gets[1].activeSelf));
		s.Run("tap ui_SignIn/but_SignIn");
		Assert.Equal(new List<int> { 0, 2, 1 }, LocalDataHelper.Instance.data.ownRoleIDList);
		Assert.Equal("恭喜您已获得所有签到英雄！", s.Find<Text>("text_SignInTips").text);
		Assert.False(signIn.but_SignIn.activeSelf);
	}

	// Life-time and rank titles at every band edge, as the result screen shows them.
	[Fact]
	public void ResultTitleBoundaries()
	{
		using var s = new GameSession().ToMenu();
		var result = ManagerHolder.GetUIManager.Open<UIResult>("UIResult");
		var life = new Dictionary<int, string> { [60] = "短命鬼", [61] = "天不假年", [180] = "天不假年", [181] = "风华正茂", [360] = "风华正茂", [361] = "老当益壮", [1800] = "老当益壮", [1801] = "寿与天齐" };
		var rank = new Dictionary<int, string> { [0] = "受虐弱鸡", [1] = "最强扛把子", [2] = "万年老二哥", [3] = "江湖龙套王", [4] = "逃窜小弟", [8] = "逃窜小弟", [9] = "受虐弱鸡" };
		foreach (var kv in life)
		{
			ResultModule.LifeTime = kv.Key;
			result.ResetUI();
			Assert.Contains(kv.Value, s.Find<Text>("text_LifeTimeTitle").text);
		}
		foreach (var kv in rank)
		{
			ResultModule.Rank = kv.Key;
			result.ResetUI();
			Assert.Contains(kv.Value, s.Find<Text>("text_RankTitle").text);
		}
	}

	// A hero the store does not sell is refused, even when paying, and nothing is granted.
	[Fact]
	public void StoreRefusesUnknownProduct()
	{
		using var s = new GameSession().ToMenu();
		UnityEngine.Purchasing.UnityPurchasing.payForTest = true;
		s.Run("tap but_SelectRole", "tap but_Shop");
		s.Find<UIShop>("UIShop").BuyRole(1);
		Assert.Contains("UIAlert/tex_Content: 错误：该商品不存在！", s.Screen());
		Assert.Equal(new List<int> { 0 }, LocalDataHelper.Instance.data.ownRoleIDList);
	}
}
