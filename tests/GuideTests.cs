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

		[Fact]
		public void ANewPlayerFollowsTheGuideFromTheStartToItsLastStep()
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
			// The win's box and the next stage's guide both ask for the level panel: one opens.
			Assert.Single(Regex.Matches(game.Do("screen UIRoot/Camera"), "\n  LevelPanel\n"));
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

			// Then on to the guide's last step, tapping what it shows and doing as a player does where it shows nothing.
			string dialogs = "";
			for (int step = 0, idle = 0; step < 3000 && !dialogs.Contains("选好出战的武将"); step++)
			{
				string help = game.Do("screen " + Help);
				// The first button the guide lays on its panel (its own Box and GuideSign aside).
				Match guided = Regex.Match(help, "\n  GuidePanel\n(?:    (?:Box|GuideSign)\\b.*\n|     .*\n)*    (\\w+)");
				if (help.Contains("\n  DialogBoxPanel\n"))
				{
					dialogs += Regex.Match(help, "(?:leftLabel|righttLabel) \"([^\"]+)\"").Groups[1].Value + "\n";
					game.Do("click " + Dialog + "/Box");
				}
				else if (guided.Success)
					game.Do("click " + Help + "/GuidePanel/" + guided.Groups[1].Value);
				else if (help.Contains("\n  NewFeaturePanel\n"))
					// Tapped twice as its tag starts to fly, which starts the flight again.
					game.Play("click " + Help + "/NewFeaturePanel/Box", "click " + Help + "/NewFeaturePanel/Box", "wait 1");
				else if (help.Contains("\n  GuideTargetPanel\n"))
					game.Do("click " + Help + "/GuideTargetPanel/Box");
				else if (help.Contains("\n  XHInputPanel\n"))
					game.Do("click " + Help + "/XHInputPanel/BtnClose");
				else if (++idle < 2 || !PlayOn(game))
				{
					game.Do("wait 1");
					continue;
				}
				idle = 0;
			}
			// Each town guide in turn: the recruit (4), the tasks (7), the skill (10), the arena (25).
			Assert.Matches("招到新武将(.|\n)*任务功能已经开启(.|\n)*技能可以升级(.|\n)*竞技场已经开启(.|\n)*选好出战的武将", dialogs);
			Assert.DoesNotContain("Exception", game.errors.ToString());
		}

		// Where the guide shows nothing, a player takes the result (a lost stage is fought again), closes what is open,
		// buys stamina when it is short and fights the next stage with the heroes not yet chosen; false while a battle runs.
		static bool PlayOn(Game game)
		{
			const string Camera = "UIRoot/Camera/", Manage = Camera + "XHGameManage/", Level = Camera + "LevelPanel/";
			string[] taps = { Camera + "WinPanel/bg/Box", Camera + "FailPanel/Box", Level + "LevelRewardBoxPanel/bg/Box", Manage + "XHSingleHeroPanel/RewardHeroPanel/BoxCollider",
				Manage + "XHFirstPayPanel/BtnClose", Manage + "XHSevenDayPanel/BtnClose", Manage + "XHTiLiDialogPanel/BtnClose",
				Camera + "CombatPanel/EmbattlePanel/BottomRight/CombatButton", Level + "Left/TypeButton/HardToggle (on)" };
			foreach (string tap in taps)
			{
				string[] shown = game.Do("screen " + tap.Split(' ')[0]).Split('\n');
				if (shown[0].StartsWith("no active object") || (tap.EndsWith(")") && !shown[0].EndsWith(tap.Split(' ')[1])))
					continue;
				if (tap.EndsWith("CombatButton"))
					game.Do("click " + Camera + "CombatPanel/EmbattlePanel/TopLeft/AutoEmbattleButton");
				game.Do("click " + (tap.EndsWith(")") ? Level + "Left/TypeButton/NormalToggle" : tap));
				return true;
			}
			if (game.Do("screen " + Camera + "CombatPanel").StartsWith("CombatPanel"))
				return false;
			string heroes = game.Do("screen " + Camera + "SelectHeroPanel/Left/ClipPanel/HeroGrid");
			if (heroes.StartsWith("HeroGrid"))
			{
				foreach (Match hero in Regex.Matches(heroes, "\n  (\\d+) \\(off\\)"))
					game.Do("click " + Camera + "SelectHeroPanel/Left/ClipPanel/HeroGrid/" + hero.Groups[1].Value);
				game.Do("click " + Camera + "SelectHeroPanel/Right/ContinueButton");
			}
			else if (int.Parse(Regex.Match(game.Do("screen " + MainScene.Title + "/Power"), "(\\d+)\"").Groups[1].Value) < 6)
			{
				game.Do("click " + MainScene.Title + "/Power/AddThree");
				game.Do("click " + Manage + "XHTiLiDialogPanel/ButtonOk");
			}
			else if (game.Do("screen " + Level + "NormalPanel").StartsWith("NormalPanel"))
				game.Do("click " + Level + "NormalPanel/Button/nCombatButton");
			else if (game.Do("screen " + Manage + "XHMainScenePanel").StartsWith("no active object"))
				game.Do("click " + MainScene.Title + "/Element/BtnClose");
			else
				game.Do("click XHManager2DElement/XHMainScene2D/DragMove/Model/Expediton");
			return true;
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
