using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	public class GuideTests
	{
		const string Help = "UILogding/Camera/HelpPanel";
		const string Dialog = Help + "/DialogBoxPanel";

		// The guide lays the button on its panel; the player taps it there.
		static void TapGuided(Game game, string button)
		{
			Assert.Matches(new Regex("\n  " + button + "[ \n]"), game.Do("screen " + Help + "/GuidePanel"));
			game.Do("click " + Help + "/GuidePanel/" + button);
		}

		static void TapDialog(Game game, string line)
		{
			Assert.Contains(line, game.Do("screen " + Dialog));
			game.Do("click " + Dialog + "/Box");
		}

		// A role at a stage of the guide (its last wave won) and a step of it (tiro), with its heroes.
		static MainScene AtGuideStep(int lastWave, string tiro, params GameServer.Hero[] heroes)
		{
			return new MainScene(role =>
			{
				role.LastWave = lastWave;
				role.Tiro = tiro;
				role.Heroes.AddRange(heroes);
			});
		}

		// The guide's close button on the level panel, then the new feature's reveal, which flies its tag for 0.6 s.
		static void CloseTheMapForANewFeature(Game game)
		{
			TapGuided(game, "CloseButton");
			game.Do("click " + Help + "/NewFeaturePanel/Box");
			game.Do("wait 1");
		}

		[Fact]
		public void ANewPlayerIsGuidedIntoTheFirstBattleAndThroughIt()
		{
			using Game game = new Game();
			game.Do("click UIRoot/Camera/EnterGamePanel/EnterGame");
			game.Do("click UIRoot/Camera/CreateRolePanel/SureButton");
			game.Do("wait 14");
			TapDialog(game, "leftLabel \"主公，敌军来犯，快去出征吧！\"");
			TapDialog(game, "righttLabel \"点击出征，选好武将就能开战。\"");
			TapGuided(game, "TempClickButton");
			TapGuided(game, "nCombatButton");
			Assert.Contains("1038 (on)", game.Do("screen UIRoot/Camera/SelectHeroPanel/Left"));
			TapGuided(game, "ContinueButton");

			TapDialog(game, "点击发光的阵地");
			TapGuided(game, "0");
			TapGuided(game, "1038");
			TapGuided(game, "AccreditButton");
			Assert.Contains("1038_0", game.Do("screen Scene/Hero"));
			TapDialog(game, "点击开战");
			TapGuided(game, "CombatButton");
			game.Do("click " + Help + "/GuideTargetPanel/Box");
			game.Do("wait 20");
			Assert.Contains("城池还能", game.Do("screen UIRoot/Camera"));
			TapDialog(game, "城池就会失守");
			game.Do("wait 11");
			TapDialog(game, "点击技能");
			TapGuided(game, "skill2");
			TapGuided(game, "0");
			game.Do("wait 13");
			TapDialog(game, "技能用过之后");
			game.Do("wait 10");
			Assert.Contains("1004_2", game.Do("screen Scene/Hero"));
			game.Do("wait 30");
			TapDialog(game, "大获全胜！");
			string win = game.Do("screen UIRoot/Camera/WinPanel");
			Assert.Contains("nameLabel \"卢植\"", win);
			// Two of the six pieces that 小乔 wears at stage 7 to advance.
			Assert.Contains("Name \"[E9DDC3]布靴\"", win);

			game.Do("click UIRoot/Camera/WinPanel/bg/Box");
			TapDialog(game, "主公，又有敌军来犯了！");

			// Stage 2: 小乔 (1031), the new role's second hero, joins the choice and is placed on point 1.
			TapDialog(game, "这次带上小乔一同出征吧。");
			TapGuided(game, "nCombatButton");
			TapGuided(game, "1031");
			TapGuided(game, "ContinueButton");
			TapDialog(game, "派小乔上阵");
			TapGuided(game, "1");
			TapGuided(game, "1031");
			TapGuided(game, "AccreditButton");
			Assert.Contains("1031_1", game.Do("screen Scene/Hero"));
			Assert.Contains("两员武将都已就位", game.Do("screen " + Dialog));
		}

		[Fact]
		public void ALaterStageRevealsItsNewFeatureAndHighlightsItsButton()
		{
			using MainScene scene = AtGuideStep(3, "4-0.0");
			Assert.Contains("NewTag", scene.game.Do("screen " + Help + "/NewFeaturePanel"));
			scene.game.Do("click " + Help + "/NewFeaturePanel/Box");
			scene.game.Do("wait 1");
			Assert.DoesNotContain("NewFeaturePanel", scene.game.Do("screen " + Help));
			TapGuided(scene.game, "TempClickButton");
			// The recruit panel's first button, found under UIRoot/Camera by the guide's XHGameManage/ path.
			Assert.Contains("\n  BtnLowOne\n", scene.game.Do("screen " + Help + "/GuidePanel"));
		}

		[Fact]
		public void TheGuidedDrawsBringTheHeroesOfStageFoursChoice()
		{
			using MainScene scene = AtGuideStep(3, "4-0.0", new GameServer.Hero { Id = 1038 }, new GameServer.Hero { Id = 1031 });
			scene.game.Do("click " + Help + "/NewFeaturePanel/Box");
			scene.game.Do("wait 1");
			TapGuided(scene.game, "TempClickButton");
			TapGuided(scene.game, "BtnLowOne");
			scene.game.Do("wait 3");
			TapGuided(scene.game, "BtnOk");
			TapGuided(scene.game, "BtnMediumOne");
			scene.game.Do("wait 3");
			Assert.Contains("张机", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRewardDialogPanel/RewardHeroPanel"));
			TapGuided(scene.game, "BtnOk");
			scene.game.Do("wait 1");
			TapGuided(scene.game, "BtnOk");
			TapDialog(scene.game, "恭喜主公招到新武将！");
			TapDialog(scene.game, "武将齐了");
			TapGuided(scene.game, "BtnClose");
			TapGuided(scene.game, "TempClickButton");
			TapGuided(scene.game, "nCombatButton");
			// The choice holds the four heroes the guide picks in turn: 卢植, 小乔 and the two drawn.
			foreach (string hero in new[] { "1038", "1031", "1023", "1030" })
				TapGuided(scene.game, hero);
			Assert.Matches("1038 \\(on\\)(.|\n)*1031 \\(on\\)(.|\n)*1023 \\(on\\)(.|\n)*1030 \\(on\\)", scene.game.Do("screen UIRoot/Camera/SelectHeroPanel/Left"));
		}

		[Fact]
		public void AtStageThreeTheBossHoldsTheRoadThroughTheGuidesStepsTillItsBigSkill()
		{
			// Stage 2 left 1038 and 1031 in map 1's formation, which stage 3, on map 1 too, keeps.
			using MainScene scene = new MainScene(role =>
			{
				role.LastWave = 2;
				role.Heroes.Add(new GameServer.Hero { Id = 1038, Slots = { ["mapId 1 1"] = 1 } });
				role.Heroes.Add(new GameServer.Hero { Id = 1031, Slots = { ["mapId 1 1"] = 2 } });
			});
			TapDialog(scene.game, "前方敌军众多");
			TapGuided(scene.game, "nCombatButton");
			TapGuided(scene.game, "ContinueButton");
			TapDialog(scene.game, "一员猛将");
			TapDialog(scene.game, "猛将血量极多");
			TapDialog(scene.game, "准备好了");
			Assert.Matches("1038_0\n(.*\n)*  1031_1", scene.game.Do("screen Scene/Hero"));
			TapGuided(scene.game, "CombatButton");
			scene.game.WaitFor(Dialog, 25);
			TapDialog(scene.game, "释放技能挡住他们");
			TapGuided(scene.game, "skill2");
			TapGuided(scene.game, "3");
			// At 46 s and 49 s the boss (img 1006), hurt but standing, speaks over its blood bar.
			scene.game.Do("wait 26");
			Assert.Matches("MonsterBlood =0\\.\\d+\n +BubblingDialog", scene.game.Do("screen UIRoot/Camera"));
			scene.game.WaitFor(Dialog, 15);
			TapDialog(scene.game, "用大招击杀他");
			TapGuided(scene.game, "skill1");
			TapGuided(scene.game, "TempClickButton");
			Assert.StartsWith("WinPanel", scene.game.WaitFor("UIRoot/Camera/WinPanel", 40));
			Assert.DoesNotContain("Exception", scene.game.errors.ToString());
		}

		[Fact]
		public void AtStageSixTheGuidesBigSkillComesWhileTheBattleLasts()
		{
			using MainScene scene = new MainScene(role =>
			{
				role.LastWave = 5;
				role.Heroes.Add(new GameServer.Hero { Id = 1038 });
				role.Heroes.Add(new GameServer.Hero { Id = 1001 });
			});
			MapTests.StartFight(scene, 1038, 1001);
			TapDialog(scene.game, "坚持住");
			scene.game.WaitFor(Dialog, 45);
			TapDialog(scene.game, "大招已经准备好了");
			TapGuided(scene.game, "skill0");
			// The big skill's intro, then the guide's hand shows where to tap.
			Assert.StartsWith("BigSkill", scene.game.Do("screen UIRoot/Camera/CombatPanel/BigSkill"));
			Assert.StartsWith("ClickSign", scene.game.WaitFor("UIRoot/Camera/ClickSign", 5));
			Assert.StartsWith("WinPanel", scene.game.WaitFor("UIRoot/Camera/WinPanel", 40));
			Assert.DoesNotContain("Exception", scene.game.errors.ToString());
		}

		[Fact]
		public void AtStageSevenTheGuideClaimsTwoTasksAndXiaoqiaoWearsAndAdvances()
		{
			// What stages 1-6 leave: 小乔, the four pieces their wins give, the stage-4 recruit, six stages won.
			using MainScene scene = new MainScene(role =>
			{
				role.LastWave = 6;
				role.Tiro = "4-2.4";
				role.Heroes.Add(new GameServer.Hero { Id = 1031 });
				for (int id = 5103; id <= 5106; id++)
					role.Items[id] = 1;
				role.Did(GameServer.Deed.Recruit);
				role.Did(GameServer.Deed.Stage, 6);
			});
			TapDialog(scene.game, "任务功能已经开启");
			TapDialog(scene.game, "关掉地图");
			CloseTheMapForANewFeature(scene.game);
			TapGuided(scene.game, "Btn3");
			TapGuided(scene.game, "BtnTwo");
			// The lifted button is back in its row, which shows its task claimed, and the reward dialog opens.
			TapGuided(scene.game, "3001");
			Assert.Contains("已领取", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHTaskPanel/Panel/GridPanel/Panel/UIChild/Page_0/item_1/3001"));
			TapGuided(scene.game, "BtnOk");
			TapGuided(scene.game, "4001");
			TapGuided(scene.game, "BtnOk");
			TapGuided(scene.game, "BtnClose");
			TapDialog(scene.game, "有了装备");
			// Her row, her first piece and its equip, the one-key equip of the other five, the advance.
			foreach (string button in new[] { "Btn0", "item_0", "Equip_1", "BtnEquip", "BtnAKeyEquip", "BtnAdvance" })
				TapGuided(scene.game, button);
			Assert.Equal(2, scene.role.FindHero(1031).Color);
			Assert.Equal("7-4.0", scene.role.Tiro);
			Assert.DoesNotContain("Exception", scene.game.errors.ToString());
		}

		[Fact]
		public void AtStageTenTheGuideRaisesASkillOfTheAdvancedXiaoqiaoAtTheHeroListsHead()
		{
			using MainScene scene = AtGuideStep(9, "7-4.0", new GameServer.Hero { Id = 1038 }, new GameServer.Hero { Id = 1031, Color = 2 });
			TapDialog(scene.game, "技能可以升级");
			foreach (string button in new[] { "CloseButton", "Btn0", "item_0", "BtnTwo", "BtnAdd" })
				TapGuided(scene.game, button);
			Assert.Contains("小乔", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHSingleHeroPanel/Name"));
			Assert.Equal("10-1.0", scene.role.Tiro);
		}

		[Fact]
		public void AtStageTwentyFiveTheGuideOpensTheArenaAndEndsOnItsLastDialog()
		{
			using MainScene scene = AtGuideStep(24, "20-0.0");
			TapDialog(scene.game, "竞技场已经开启");
			CloseTheMapForANewFeature(scene.game);
			TapGuided(scene.game, "TempClickButton");
			TapGuided(scene.game, "ButtonFight");
			TapDialog(scene.game, "选好出战的武将");
			Assert.Equal("HelpPanel", scene.game.Do("screen " + Help).Trim());
			Assert.Equal("25-1.0", scene.role.Tiro);
		}

		[Fact]
		public void AtWaveNineTheGuidesHelperFightsOnItsPointAndTheStageIsCleared()
		{
			using MainScene scene = new MainScene(role =>
			{
				role.LastWave = 9;
				role.Heroes.Add(new GameServer.Hero { Id = 1001 });
			});
			MapTests.StartFight(scene, 1001);
			// 黄忠 (1016) joins on the map's hero point 6.
			Assert.Contains("1016_6", scene.game.Do("screen Scene/Hero"));
			scene.game.WaitFor(Dialog, 40);
			TapDialog(scene.game, "主公战无不胜！");
			TapDialog(scene.game, "台前幻梦已经开启");
			Assert.StartsWith("WinPanel", scene.game.WaitFor("UIRoot/Camera/WinPanel", 5));
			Assert.Equal(10, scene.role.LastWave);
			Assert.DoesNotContain("Exception", scene.game.errors.ToString());
		}
	}
}
