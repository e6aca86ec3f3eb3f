using System;
using System.IO;
using System.Text.Json;
using System.Text.RegularExpressions;
using Assets.Game.Scripts.GameLogic;
using Assets.Game.Scripts.UI;
using ELROREL.Core;
using ELROREL.Core.Helper;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The menu screens and the start, each driven by typed commands as a player would.</summary>
public class JobTests
{
	static string Do(GameSession s, params string[] lines)
	{
		var output = s.Run(lines);
		Assert.DoesNotContain("error:", output, StringComparison.OrdinalIgnoreCase);
		Assert.DoesNotContain("Exception", output);
		return output;
	}

	static void Alerted(GameSession s, string text)
	{
		Assert.Contains("UIAlert/tex_Content: " + text, s.Screen());
		Do(s, "tap UIAlert/but_Confirm");
		Assert.DoesNotContain("UIAlert", s.Screen());
	}

	static LocalData Saved(GameSession s)
	{
		var prefs = JsonDocument.Parse(File.ReadAllText(s.prefsFile)).RootElement;
		return JsonUtility.FromJson<LocalData>(prefs.GetProperty(LocalDataHelper.DATA_KEY).GetString());
	}

	static string Name(int roleID) => GlobalRes.Instance.GetRoleModel(roleID).roleName;

	// Helpers set up and data read at boot; the menu comes only after the stay time, with a first-start nickname saved.
	[Fact]
	public void StartShowsTheMenuAfterTheStayTime()
	{
		using var s = new GameSession();
		Do(s, "wait 2");
		Assert.DoesNotContain("but_StartGame", s.Screen());
		foreach (var line in new[] { "[LocalDataHelper]:ReadComplete", "[LanguageHelper]:Complete", "[NicknameHelper]:Init", "[BadWordFilterHelper]:Init" })
			Assert.Contains(line, s.log.ToString());
		Do(s, "wait 2");
		Assert.Contains("UILogin/but_StartGame", s.Screen());
		Assert.Contains("UILogin/input_Nickname <" + Saved(s).nickname + ">", s.Screen());
	}

	// A valid name is saved and becomes the player name; empty, spaced or bad names alert and revert.
	[Fact]
	public void NicknameEditSavesOrRefuses()
	{
		using var s = new GameSession().ToMenu();
		Do(s, "type input_Nickname Bob");
		Assert.Equal("Bob", Saved(s).nickname);
		Assert.Equal("Bob", PhotonNetwork.playerName);
		foreach (var (name, alert) in new[] { ("", "昵称不能为空！"), ("a b", "昵称不能包含空格！"), ("fuck", "昵称不能包含非法词语！") })
		{
			Do(s, "type input_Nickname " + name);
			Assert.Contains("input_Nickname <Bob>", s.Screen());
			Alerted(s, alert);
		}
		Assert.Equal("Bob", Saved(s).nickname);
	}

	// Start joins a bot-fill room, loads the game scene and spawns the local hero with its nameplate.
	[Fact]
	public void QuickMatchSpawnsTheLocalHero()
	{
		using var s = new GameSession().ToMenu();
		Do(s, "type input_Nickname Bob", "tap but_StartGame", "wait 5");
		Assert.Contains("UIGameRoleInfo(Clone)/text_Nickname: Bob", s.Screen());
		Assert.Contains("[Role]: RoleList Count=1", s.log.ToString());
		Assert.True(PhotonNetwork.room.GetIsMakeUpComputerProp());
	}

	// A team room shows its id and the master; start alone alerts; back leaves; with a friend it starts.
	[Fact]
	public void TeamRoomNeedsAFriendToStart()
	{
		using var s = new GameSession().ToMenu();
		Do(s, "type input_Nickname Bob", "tap but_Menu", "tap but_Menu/panel_Items/0", "wait 2");
		Assert.Matches(@"UITeam/input_RoomName <[A-Z0-9]{4}>", s.Screen());
		Assert.Contains("slot0/text_RoleName: Bob", s.Screen());
		Assert.Contains("slot0/text_RoleTitle: 房主", s.Screen());
		Do(s, "tap UITeam/but_StartGame", "wait 1");
		Alerted(s, "人数不足，无法开始游戏！");
		Do(s, "tap UITeam/but_Back", "wait 1");
		Assert.False(PhotonNetwork.inRoom);
		Do(s, "tap but_Menu", "tap but_Menu/panel_Items/0", "wait 2", "friend Ann");
		Assert.Contains("slot1/text_RoleName: Ann", s.Screen());
		Do(s, "tap UITeam/but_StartGame", "wait 3");
		Assert.Contains("UIGame/text_Kill", s.Screen());
	}

	// Empty and spaced ids alert, an unknown id alerts back to the menu, a lower-case id joins the room.
	[Fact]
	public void JoinTeamRoomById()
	{
		using var s = new GameSession().ToMenu();
		Do(s, "tap but_Menu", "tap but_Menu/panel_Items/0", "wait 2", "friend Ann");
		var id = Regex.Match(s.Screen(), @"input_RoomName <(\w+)>").Groups[1].Value;
		Do(s, "tap UITeam/but_Back", "wait 1", "tap but_Menu", "tap but_Menu/panel_Items/1", "tap but_Join");
		Alerted(s, "房间ID不能为空！");
		Do(s, "type input_RoomName a b", "tap but_Join");
		Alerted(s, "房间ID不能包含空格！");
		Do(s, "type input_RoomName nosuch", "tap but_Join", "wait 2");
		Alerted(s, "房间不存在或已满！");
		Do(s, "tap but_Menu", "tap but_Menu/panel_Items/1", "type input_RoomName " + id.ToLower(), "tap but_Join", "wait 2");
		Assert.Contains("UITeam/input_RoomName <" + id + ">", s.Screen());
		Assert.Contains("slot0/text_RoleName: Ann", s.Screen());
	}

	// Each hero previews; unowned ones cannot be selected; an owned one is selected and saved.
	[Fact]
	public void HeroSelectPreviewsAndSavesAnOwnedHero()
	{
		using var s = new GameSession().ToMenu();
		Do(s, "tap but_SignIn", "tap ui_SignIn/but_SignIn", "tap UIGetRole/but_Close", "tap ui_SignIn/but_Close", "tap but_SelectRole");
		Assert.Contains("text_SelectButton: 已选择", s.Screen());
		for (int i = 5; i >= 0; i--)
		{
			Do(s, "tap icon_" + i);
			Assert.Contains("text_Name: " + Name(i), s.Screen());
		}
		Do(s, "tap icon_3", "tap but_Select");
		Assert.Contains("text_SelectButton: 未获得", s.Screen());
		Do(s, "tap icon_1");
		Assert.Contains("text_SelectButton: 选择", s.Screen());
		Do(s, "tap but_Select");
		Assert.Equal(1, Saved(s).selectRoleID);
		Assert.Contains("UILogin/but_StartGame", s.Screen());
		Do(s, "tap but_SelectRole");
		Assert.Contains("text_Name: " + Name(1), s.Screen());
		Assert.Contains("text_SelectButton: 已选择", s.Screen());
	}

	// Store titles and prices; unpaid buying fails and grants nothing; paid grants the hero; owned alerts.
	[Fact]
	public void ShopSellsHeroesOnlyWhenPaid()
	{
		using var s = new GameSession().ToMenu();
		Do(s, "tap but_SelectRole", "tap but_Shop");
		Assert.Contains("shopRole4/text_RoleName: 刺客", s.Screen());
		Assert.Contains("shopRole4/text_RolePrice: ¥12.00", s.Screen());
		Do(s, "tap shopRole4/but_Buy");
		Alerted(s, "购买失败：付款问题！");
		Assert.DoesNotContain(4, Saved(s).ownRoleIDList);
		UnityPurchasing.payForTest = true;
		Do(s, "tap shopRole4/but_Buy");
		Assert.Contains(4, Saved(s).ownRoleIDList);
		Assert.DoesNotContain("shopRole4/but_Buy", s.Screen());
		Assert.Contains("shopRole4/image_Get", s.Screen());
		s.Find<UIShop>("UIShop").BuyRole(4);
		Alerted(s, "您已经拥有了这个英雄！");
	}

	// Sound toggles icon and volume and is saved on Back; help panel; restore does nothing here; version.
	[Fact]
	public void SettingsToggleSoundHelpRestoreAndVersion()
	{
		using var s = new GameSession().ToMenu();
		Do(s, "tap but_Settings");
		Assert.Contains("text_Version: 版本" + GlobalRes.Instance.GameVersion, s.Screen());
		Do(s, "tap but_Sound");
		Assert.Contains("image_Sound [sound_off]", s.Screen());
		Assert.Equal(0f, AudioListener.volume);
		Assert.True(Saved(s).isEnableListener);
		Do(s, "tap but_Help");
		Assert.Contains("UISettings/panel_Help: ", s.Screen());
		Assert.DoesNotContain("but_RestorePurchase", s.Screen());
		Do(s, "tap UISettings/but_Back");
		Assert.Equal("", Do(s, "tap but_RestorePurchase", "wait 1"));
		Assert.DoesNotContain("UIAlert", s.Screen());
		Do(s, "tap UISettings/but_Back");
		Assert.False(Saved(s).isEnableListener);
		Assert.Contains("UILogin/but_StartGame", s.Screen());
	}

	// The notice pops up and closes.
	[Fact]
	public void NoticePopsUpAndCloses()
	{
		using var s = new GameSession().ToMenu();
		Do(s, "tap but_Notice", "wait 1");
		Assert.Contains("UILogin/ui_Notice: 公告", s.Screen());
		Do(s, "tap ui_Notice/but_Close");
		Assert.DoesNotContain("ui_Notice", s.Screen());
	}

	// Sign-in grants the next hero with the new-hero screen, then counts down 24 h; after both, all-claimed.
	[Fact]
	public void DailySignInGrantsHeroesOncePerDay()
	{
		using var s = new GameSession().ToMenu();
		Do(s, "tap but_SignIn", "tap ui_SignIn/but_SignIn", "wait 1.1");
		Assert.Contains("UIGetRole/text_RoleName: " + Name(1), s.Screen());
		Assert.Matches(@"ui_SignIn/text_SignInTips: 距离下次签到还有 23:59:\d+", s.Screen());
		Assert.DoesNotContain("ui_SignIn/but_SignIn", s.Screen());
		Assert.Equal(new[] { 0, 1 }, Saved(s).ownRoleIDList);
		Assert.True(Saved(s).nextSignInTime > DateTime.Now.AddHours(23.9).Ticks);
		Do(s, "tap UIGetRole/but_Close");
		LocalDataHelper.Instance.data.nextSignInTime = DateTime.Now.Ticks;
		Do(s, "wait 1.1", "tap ui_SignIn/but_SignIn", "tap UIGetRole/but_Close", "wait 1.1");
		Assert.Equal(new[] { 0, 1, 2 }, Saved(s).ownRoleIDList);
		Assert.Contains("ui_SignIn/text_SignInTips: 恭喜您已获得所有签到英雄！", s.Screen());
	}
}
