using Xunit;

namespace Tests
{
	/// <summary>Map levels and the map battle of the expedition building, on map 9 (stages 25-27).</summary>
	public class MapTests
	{
		const string Expedition = "click XHManager2DElement/XHMainScene2D/DragMove/Model/Expediton";
		const string Levels = "UIRoot/Camera/LevelPanel";
		const string Select = "UIRoot/Camera/SelectHeroPanel";
		const string Combat = "UIRoot/Camera/CombatPanel";

		// A role past stage 25 with 3 stars on each stage, 5 sweep tickets (or the tickets given) and heroes 1001 and 1005 of the colour.
		static MainScene Scene(int color = 3, int tickets = 5)
		{
			return new MainScene(role =>
			{
				for (int wave = 1; wave <= 25; wave++)
				{
					role.WaveStars[wave] = 3;
				}
				role.Items[113] = tickets;
				role.Heroes.Add(new GameServer.Hero { Id = 1001, Color = color });
				role.Heroes.Add(new GameServer.Hero { Id = 1005, Color = color });
			});
		}

		// From the town to the battle of stage 26 with the heroes chosen, before they are placed.
		static void EnterBattle(MainScene scene, params int[] heroes)
		{
			scene.game.Do(Expedition);
			Choose(scene, "NormalPanel/Button/nCombatButton", heroes);
		}

		// From the level panel's fight button (a normal or an elite one) to its battle with the heroes chosen, before they are placed.
		static void Choose(MainScene scene, string fight, params int[] heroes)
		{
			scene.game.Do("click " + Levels + "/" + fight);
			foreach (int hero in heroes)
			{
				scene.game.Do("click " + Select + "/Left/ClipPanel/HeroGrid/" + hero);
			}
			scene.game.Do("click " + Select + "/Right/ContinueButton");
		}

		// The battle of the role's stage with the heroes chosen placed by auto-place, started (the guide's battles too).
		internal static void StartFight(MainScene scene, params int[] heroes)
		{
			EnterBattle(scene, heroes);
			scene.game.Do("click " + Combat + "/EmbattlePanel/TopLeft/AutoEmbattleButton");
			scene.game.Do("click " + Combat + "/EmbattlePanel/BottomRight/CombatButton");
		}

		[Fact]
		public void TheLevelPanelShowsTheMapsStagesAndStarsAndAStarBoxGivesOnce()
		{
			using MainScene scene = Scene();
			scene.game.Do(Expedition);
			string panel = scene.game.Do("screen " + Levels);
			Assert.Contains("Label1 \"第1章-黄巾之乱\"", panel);
			Assert.Contains("Label2 \"关卡1-9\"", panel);
			Assert.Contains("Label11 \"关卡1-9精英\"", panel);
			Assert.Matches("8 \\[\\] \\(on\\)\\n( .*\\n)*? +Label \"3/9\"", panel);
			Assert.Matches("25 \\(off\\)\\n( .*\\n)*? +Star3 \\[star\\]\\n +26 \\(on\\)", panel);
			Assert.Matches("27 \\(off\\)\\n +enable", panel);
			Assert.Contains("nLabel5 \"6\"", panel);
			Assert.Contains("nLabel6 \"5\"", panel);

			scene.game.Do("click " + Levels + "/Left/TypeButton/BoxGrid/RewardBox1");
			string box = scene.game.Do("screen " + Levels + "/LevelRewardBoxPanel");
			Assert.Contains("Label2 \"1000\"", box);
			Assert.Contains("Label3 \"10\"", box);
			Assert.Equal(2000, scene.role.Coins);
			string boxes = scene.game.Do("screen " + Levels + "/Left/TypeButton/BoxGrid");
			Assert.Contains("Label3 \"3/6\"", boxes);
			Assert.Contains("RewardBox2\n    Background [box1]", boxes);
			Assert.DoesNotContain("RewardBox1", boxes);

			// Elite 1-1 (its monster_wave is 1) fights its map's monsters, two a group, not the guide's first battle's thirteen.
			scene.game.Do("click " + Levels + "/Left/MapLevel/MapPanel/MapGrid/Parent0/0");
			scene.game.Do("click " + Levels + "/Left/TypeButton/HardToggle");
			Choose(scene, "HardPanel/Button/dCombatButton", 1001);
			scene.game.Do("click " + Combat + "/EmbattlePanel/BottomRight/EnemyButton");
			Assert.Contains("Label \"X2\"", scene.game.Do("screen " + Combat + "/TopLeft/MonsterInfoPanel"));
		}

		[Fact]
		public void ASweepOfAThreeStarStageSpendsStaminaAndATicketAndOthersAreRefused()
		{
			using MainScene scene = Scene(tickets: 1);
			scene.game.Do(Expedition);
			scene.game.Do("click " + Levels + "/NormalPanel/LevelGrid/26");
			scene.game.Do("click " + Levels + "/NormalPanel/Button/nButton1");
			Assert.Contains("未达3星,不能扫荡", scene.game.Do("screen UILogding/Camera/HelpPanel/Toast"));
			Assert.Equal(60, scene.role.Stamina);

			scene.game.Do("click " + Levels + "/NormalPanel/LevelGrid/25");
			scene.game.Do("click " + Levels + "/NormalPanel/Button/nButton1");
			string sweep = scene.game.Do("screen UIRoot/Camera/SweepPanel");
			Assert.Contains("LevelLabel \"第 1 次\"", sweep);
			Assert.Contains("Name \"[E9DDC3]小经验丹\"", sweep);
			Assert.Contains("Over", sweep);
			Assert.Contains("nLabel6 \"0\"", scene.game.Do("screen " + Levels + "/NormalPanel/nLabel6"));
			Assert.Equal(54, scene.role.Stamina);

			// The last ticket swept leaves no empty row in the backpack.
			scene.game.Do("click UIRoot/Camera/SweepPanel/CloseButton");
			scene.game.Do("click " + Levels + "/Top/Tween/CloseButton");
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHMainScenePanel/WindowPanel/ZoomTarget/Zoom/ElementOne/Btn2");
			Assert.DoesNotContain("11_113", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHBackpackPanel"));
		}

		[Fact]
		public void HeroesPlacedOnTheMapKillTheWaveAndTheWinOpensTheNextStage()
		{
			using MainScene scene = Scene();
			EnterBattle(scene, 1001, 1005);
			Assert.Contains("Label \"[AA8c6D]波数[-]   [ED6237]1/1\"", scene.game.Do("screen " + Combat + "/TopLeft"));
			scene.game.Do("click " + Combat + "/1");
			scene.game.Do("click " + Combat + "/EmbattlePanel/BottomCenter/Panel/Grid/1001");
			scene.game.Do("click " + Combat + "/AccreditHero/AccreditButton");
			Assert.Contains("1001_1", scene.game.Do("screen Scene/Hero"));
			Assert.Equal(2, scene.role.Heroes[0].SlotIn("mapId 9 1"));
			scene.game.Do("click " + Combat + "/EmbattlePanel/TopLeft/AutoEmbattleButton");
			string heroes = scene.game.Do("screen Scene/Hero");
			Assert.Contains("1001_0", heroes);
			Assert.DoesNotContain("1001_1", heroes);
			Assert.Equal(1, scene.role.Heroes[0].SlotIn("mapId 9 1"));

			scene.game.Do("click " + Combat + "/EmbattlePanel/BottomRight/CombatButton");
			string win = scene.game.WaitFor("UIRoot/Camera/WinPanel", 90);
			Assert.Contains("Label1 \"1\"", win);
			Assert.Contains("Label2 \"6/100\"", win);
			Assert.Contains("nameLabel \"关羽\"", win);
			// Fewer than ten monsters got away: the stage is won, with stars.
			Assert.InRange(scene.role.WaveStars[26], 1, 3);
			Assert.Equal(26, scene.role.LastWave);

			scene.game.Do("click UIRoot/Camera/WinPanel/bg/Box");
			Assert.Matches("26 \\(off\\)\\n( .*\\n)*? +27 \\(on\\)", scene.game.Do("screen " + Levels + "/NormalPanel/LevelGrid"));
		}

		[Fact]
		public void AutoPlaceSetsTheStrongerHeroFirstWhicheverIsChosenFirst()
		{
			using MainScene scene = new MainScene(role =>
			{
				role.Heroes.Add(new GameServer.Hero { Id = 1001, Color = 1 });
				role.Heroes.Add(new GameServer.Hero { Id = 1005, Color = 3 });
			});
			EnterBattle(scene, 1001, 1005);
			scene.game.Do("click " + Combat + "/EmbattlePanel/TopLeft/AutoEmbattleButton");
			Assert.Matches("1005_0\n(.*\n)*  1001_1", scene.game.Do("screen Scene/Hero"));
			Assert.Equal(1, scene.role.Heroes[1].SlotIn("mapId 9 1"));
		}

		[Fact]
		public void TheSameTwoHeroesWinAnEarlyStageBlowByBlowAndLoseAMuchLaterOne()
		{
			using MainScene scene = Scene(1);
			scene.game.Do(Expedition);
			scene.game.Do("click " + Levels + "/Left/MapLevel/MapPanel/MapGrid/Parent0/0");
			scene.game.Do("click " + Levels + "/NormalPanel/LevelGrid/3");
			Choose(scene, "NormalPanel/Button/nCombatButton", 1001, 1005);
			scene.game.Do("click " + Combat + "/EmbattlePanel/TopLeft/AutoEmbattleButton");
			scene.game.Do("click " + Combat + "/EmbattlePanel/BottomRight/CombatButton");
			// A blow leaves a monster's blood bar part full; the stage is won once all have died.
			bool hurt = false;
			for (int second = 0; second < 30 && scene.game.Do("screen UIRoot/Camera/WinPanel").StartsWith("no active object"); second++)
			{
				hurt |= scene.game.Do("screen UIRoot/Camera").Contains("MonsterBlood =0.");
				scene.game.Do("wait 0.5");
			}
			Assert.True(hurt);
			Assert.StartsWith("WinPanel", scene.game.Do("screen UIRoot/Camera/WinPanel"));

			// Stage 26 is on map 9, whose formation is its own: chosen there, the heroes placed on map 1 come unplaced.
			// Placed again, the same two meet too many monsters, too strong, that get away.
			scene.game.Do("click UIRoot/Camera/WinPanel/bg/Box");
			scene.game.Do("click " + Levels + "/Left/MapLevel/MapPanel/MapGrid/Parent0/8");
			scene.game.Do("click " + Levels + "/NormalPanel/LevelGrid/26");
			Choose(scene, "NormalPanel/Button/nCombatButton", 1001, 1005);
			Assert.DoesNotMatch("100[15]_", scene.game.Do("screen Scene/Hero"));
			scene.game.Do("click " + Combat + "/EmbattlePanel/TopLeft/AutoEmbattleButton");
			Assert.Matches("1001_.*\n(.*\n)*  1005_", scene.game.Do("screen Scene/Hero"));
			scene.game.Do("click " + Combat + "/EmbattlePanel/BottomRight/CombatButton");
			Assert.StartsWith("FailPanel", scene.game.WaitFor("UIRoot/Camera/FailPanel", 90));
			Assert.False(scene.role.WaveStars.ContainsKey(26));
			Assert.Equal(25, scene.role.LastWave);
		}

		[Fact]
		public void TheSpeedButtonSwitchesAndThePauseHoldsTheBattleUntilItsQuitReturnsToTheTown()
		{
			using MainScene scene = Scene();
			StartFight(scene, 1001, 1005);
			const string Quick = Combat + "/CombatPanel/TopRight/Tween/QuickButton";
			scene.game.Do("click " + Quick);
			Assert.Contains("Background [jiansu2]", scene.game.Do("screen " + Quick));
			scene.game.Do("click " + Quick);
			Assert.Contains("Background [jiansu1]", scene.game.Do("screen " + Quick));

			scene.game.Do("click " + Combat + "/TopLeft/PauseButton");
			Assert.Contains("QuitButton", scene.game.Do("screen " + Combat + "/PausePanel"));
			string monsters = scene.game.Do("screen Scene/Monster");
			scene.game.Do("wait 10");
			Assert.Equal(monsters, scene.game.Do("screen Scene/Monster"));
			Assert.StartsWith("no active object", scene.game.Do("screen UIRoot/Camera/WinPanel"));
			scene.game.Do("click " + Combat + "/PausePanel/QuitButton");
			Assert.Equal("Expediton\n", scene.game.Do("screen XHManager2DElement/XHMainScene2D/DragMove/Model/Expediton"));
			Assert.StartsWith("no active object", scene.game.Do("screen " + Combat));
			// The quit battle's manager is gone with its spawning: the next battle (the heroes kept in their slots) runs alone.
			StartFight(scene);
			Assert.StartsWith("WinPanel", scene.game.WaitFor("UIRoot/Camera/WinPanel", 90));
			Assert.DoesNotContain("Exception", scene.game.errors.ToString());
		}

		[Fact]
		public void MonstersThatDieInZhaoYunsSkillAreaLeaveItWithoutAnExit()
		{
			using MainScene scene = new MainScene(role =>
			{
				role.LastWave = 27;
				role.Heroes.Add(new GameServer.Hero { Id = 1009, Color = 3 });
			});
			// Alone on stage 28 he loses, twice, his area (buff 9003) now and then on monsters that die in it.
			StartFight(scene, 1009);
			Assert.StartsWith("FailPanel", scene.game.WaitFor("UIRoot/Camera/FailPanel", 90));
			scene.game.Do("click UIRoot/Camera/FailPanel/Box");
			scene.game.Do("click " + Levels + "/CloseButton");
			StartFight(scene);
			Assert.StartsWith("FailPanel", scene.game.WaitFor("UIRoot/Camera/FailPanel", 90));
			Assert.DoesNotContain("Exception", scene.game.errors.ToString());
		}

		[Fact]
		public void TheMastersBigSkillIsCastOnceAndTheBattleGoesOnToItsEnd()
		{
			using MainScene scene = Scene();
			StartFight(scene, 1001, 1005);
			scene.game.Do("click " + Combat + "/CombatPanel/BottomLeft/Tween/Grid/skill0");
			Assert.StartsWith("BigSkill", scene.game.Do("screen " + Combat + "/BigSkill"));
			Assert.StartsWith("WinPanel", scene.game.WaitFor("UIRoot/Camera/WinPanel", 90));
			Assert.DoesNotContain("IndexOutOfRange", scene.game.errors.ToString());
		}
	}
}
