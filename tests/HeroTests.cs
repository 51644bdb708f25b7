/*
 * Drives the hero screens of a game that has entered the main scene, tapping widget paths with
 * game.Do and checking both the printed screen and the role the server holds. Setup is handed to
 * MainScene, so it runs before the game enters. OpenPage must run after construction, since it
 * taps through the town. FastLevel builds the scene itself and returns it, so each caller owns it
 * and disposes it with using. The path constants are joined into longer paths, and Rows is
 * appended to a panel to reach its grid's first page.
 */
using Xunit;

namespace Tests
{
	public class HeroTests
	{
		const string List = "UIRoot/Camera/XHGameManage/XHHeroPanel";
		const string Page = "UIRoot/Camera/XHGameManage/XHSingleHeroPanel";
		const string One = Page + "/MainElement/PanelType/OnePanel";
		/// <summary>
		/// Rows of the list and skill grids under this page are named item_N, while the star map's
		/// rows are named by their record number (16, 1).
		/// </summary>
		const string Rows = "/GridPanel/Panel/UIChild/Page_0";

		/// <summary>The role owns 关羽 (1001), has the shards to unlock 赵云 (1009) and sees 张飞 and 黄忠.</summary>
		static void Setup(GameServer.Role role)
		{
			role.Heroes.Add(new GameServer.Hero { Id = 1001 });
			// Twenty shards are exactly the unlock's need (the list shows "20/20"), and unlocking
			// removes the key rather than leaving a zero count.
			role.Items[3009] = 20;
			// Three stars on stage 1 are what let its row in the source panel sweep.
			role.WaveStars[1] = 3;
			// Two of item 113, which the source test's sweep brings down to one.
			role.Items[113] = 2;
		}

		/// <summary>Opens the hero list and 关羽's page.</summary>
		static void OpenPage(MainScene scene)
		{
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHMainScenePanel/WindowPanel/ZoomTarget/Zoom/ElementOne/Btn0");
			// item_1 is 关羽 because the list puts the unlockable 赵云 first, at item_0.
			scene.game.Do("click " + List + "/PanelType" + Rows + "/item_1");
		}

		[Fact]
		public void HeroListShowsOwnedUnlockableAndSeenHeroesAndUnlocksFromShards()
		{
			using MainScene scene = new MainScene(Setup);
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHMainScenePanel/WindowPanel/ZoomTarget/Zoom/ElementOne/Btn0");
			string list = scene.game.Do("screen " + List + "/PanelType" + Rows);
			// (.|\n)* spans lines, so the regex checks the row order: 赵云 unlockable at 20/20, 关羽
			// owned, 张飞 at 0/20, then 黄忠.
			Assert.Matches("item_0(.|\n)*赵云\\+1(.|\n)*\"20/20\"(.|\n)*item_1(.|\n)*关羽\\+1(.|\n)*item_2(.|\n)*张飞(.|\n)*\"0/20\"(.|\n)*item_3(.|\n)*黄忠(.|\n)*LineWear", list);
			// BtnTwo filters the list to 赵云 and leaves out the owned 关羽, as the next two asserts
			// show.
			scene.game.Do("click " + List + "/BtnType/BtnTwo");
			list = scene.game.Do("screen " + List + "/PanelType" + Rows);
			Assert.Contains("赵云", list);
			Assert.DoesNotContain("关羽", list);
			scene.game.Do("click " + List + "/BtnType/BtnAll");
			scene.game.Do("click " + List + "/PanelType" + Rows + "/item_0/ComBin/ButtonCom");
			// The unlock asks for confirmation first; without ButtonOk no shards are spent.
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHPublicRemindDialog/ButtonOk");
			scene.game.Do("wait 2");
			Assert.Contains("Label \"[FFFCF3]赵云+1\"", scene.game.Do("screen " + List + "/RewardHeroPanel"));
			Assert.NotNull(scene.role.FindHero(1009));
			Assert.False(scene.role.Items.ContainsKey(3009));
			scene.game.Do("click " + List + "/RewardHeroPanel/BtnOk");
			// Closing the title element must close both the hero list and any alert, as the two
			// asserts below check.
			scene.game.Do("click " + MainScene.Title + "/Element/BtnClose");
			Assert.StartsWith("no active object", scene.game.Do("screen " + MainScene.Alert));
			Assert.StartsWith("no active object", scene.game.Do("screen " + List));
		}

		[Fact]
		public void OneKeyEquipCraftingAndAdvanceRaiseTheHerosColour()
		{
			using MainScene scene = new MainScene(role =>
			{
				Setup(role);
				// Five loose pieces for one-key equip to wear; the sixth slot, Equip_6, reads 可合成
				// from the items set below.
				for (int id = 5101; id <= 5105; id++)
					role.Items[id] = 1;
				role.Items[6106] = 5;
				role.Items[110] = 1;
				role.Items[111] = 1;
			});
			OpenPage(scene);
			Assert.Contains("State \"可合成\"", scene.game.Do("screen " + One + "/EquipList/Equip_6"));
			scene.game.Do("click " + One + "/BtnAKeyEquip");
			// After one-key equip, Equip_5 shows an empty state, meaning it is worn rather than
			// waiting for a craft.
			Assert.Contains("State \"\"", scene.game.Do("screen " + One + "/EquipList/Equip_5"));
			scene.game.Do("click " + One + "/EquipList/Equip_6");
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHHeroWearEquipPanel/Theleft/Element/BtnCom");
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHHeroWearEquipPanel/RightPanel/Element/Panel_1/ButtonCompFormula");
			// The role starts with 1000 silver (the HUD test shows it), so this craft cost 500.
			Assert.Equal(500, scene.role.Coins);
			Assert.False(scene.role.Items.ContainsKey(6106));
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHHeroWearEquipPanel/Theleft/Element/BtnEquip");
			// With all six pieces worn the button reads 升阶, and pressing it raises Color from 1 to
			// 2 (关羽+1 to 关羽+2). It unlocks skill 6 and leaves Worn empty for the next colour's
			// set.
			Assert.Contains("Label \"升   阶\"", scene.game.Do("screen " + One + "/BtnAdvance"));
			scene.game.Do("click " + One + "/BtnAdvance");
			scene.game.Do("wait 3");
			string advanced = scene.game.Do("screen " + Page + "/RewardHeroPanel");
			Assert.Contains("rightName \"[FFFCF3]关羽+2\"", advanced);
			Assert.Contains("name \"关羽技能6\"", advanced);
			Assert.Equal(2, scene.role.FindHero(1001).Color);
			Assert.Empty(scene.role.FindHero(1001).Worn);
		}

		[Fact]
		public void StarSkillAndStarMapRiseForTheirCosts()
		{
			using MainScene scene = new MainScene(role =>
			{
				Setup(role);
				role.Level = 25;
				role.Items[3001] = 10;
				role.StarSouls = 2500;
				// Level 11 on the hero and 25 on the role are the levels the star and star-map
				// raises here need.
				role.Heroes[0].Level = 11;
				role.Heroes.Add(new GameServer.Hero { Id = 1038 });
				role.Heroes.Add(new GameServer.Hero { Id = 1031 });
			});
			OpenPage(scene);
			scene.game.Do("click " + One + "/SttributeOne/RoleStar");
			string star = scene.game.Do("screen " + Page + "/RewardHeroPanel");
			// The raise shows three attribute lines, 1 before and 1.1 after, and takes all ten of
			// item 3001.
			Assert.Contains("Value \"1\n1\n1\"", star);
			Assert.Contains("ValueTwo \"1.1\n1.1\n1.1\"", star);
			Assert.Equal(2, scene.role.FindHero(1001).Star);
			Assert.False(scene.role.Items.ContainsKey(3001));
			scene.game.Do("click " + Page + "/RewardHeroPanel/BoxCollider");

			scene.game.Do("click " + Page + "/MainElement/BtnType/BtnTwo");
			string skills = Page + "/MainElement/PanelType/TwoPanel/SkillPanel" + Rows;
			scene.game.Do("click " + skills + "/item_1/BtnAdd");
			string skill = scene.game.Do("screen " + skills + "/item_1");
			Assert.Contains("LV \"Lv.2\"", skill);
			Assert.Contains("Value \"120\"", skill);
			// A skill raise from Lv.1 to Lv.2 costs 100 of the starting 1000 silver.
			Assert.Equal(900, scene.role.Coins);

			// 天璇 (its first level's record 16) raised before 天枢 shows raised once 天枢 is raised too.
			string stars = Page + "/MainElement/PanelType/FivePanel/StarPanel" + Rows;
			scene.game.Do("click " + Page + "/MainElement/BtnType/BtnFive");
			scene.game.Do("click " + stars + "/16");
			scene.game.Do("click UIRoot/Camera/XHGameManage/StarMapPanel/Upgrade");
			scene.game.Do("click UIRoot/Camera/XHGameManage/StarMapPanel/BtnClose");
			scene.game.Do("click " + stars + "/1");
			scene.game.Do("click UIRoot/Camera/XHGameManage/StarMapPanel/Upgrade");
			// The two raises, 天璇 then 天枢, together took 2000 of the 2500 star souls.
			Assert.Contains("Number \"拥有星魂数 500\"", scene.game.Do("screen UIRoot/Camera/XHGameManage/StarMapPanel"));
			Assert.Equal(1, scene.role.FindHero(1001).StarMap[1]);
			scene.game.Do("click UIRoot/Camera/XHGameManage/StarMapPanel/BtnClose");
			scene.game.Do("click " + MainScene.Title + "/Element/BtnClose");
			// The list is opened again so the star map is read fresh, showing 天璇's earlier raise
			// as 1/15 beside 天枢.
			scene.game.Do("click " + List + "/PanelType" + Rows + "/item_1");
			scene.game.Do("click " + Page + "/MainElement/BtnType/BtnFive");
			Assert.Matches("天枢\"\n.*Point \"1/15\"(.|\n)*天璇\"\n.*Point \"1/15\"", scene.game.Do("screen " + stars));

			// The guide's heroes 卢植 and 小乔 follow, each with a page and a star map.
			foreach (string name in new[] { "卢植", "小乔" })
			{
				// Right steps to the next owned hero, 1038 and then 1031, each shown by its name
				// with +1 and its own star map.
				scene.game.Do("click " + Page + "/MainElement/Right");
				scene.game.Do("click " + Page + "/MainElement/BtnType/BtnFive");
				Assert.Matches("name \"\\[FFFCF3\\]" + name + "\\+1\"(.|\n)*天枢", scene.game.Do("screen " + Page));
			}
		}

		[Fact]
		public void SkillRowsAndTheirDialogShowTheirOwnSkillAndTheStarInfoOpensAtOnce()
		{
			using MainScene scene = new MainScene(role =>
			{
				Setup(role);
				role.Level = 25;
			});
			OpenPage(scene);
			scene.game.Do("click " + Page + "/MainElement/BtnType/BtnTwo");
			string skills = Page + "/MainElement/PanelType/TwoPanel/SkillPanel" + Rows;
			// item_0 is the locked skill row, showing its unlock rule instead of a level.
			Assert.Contains("Desc \"武将进阶到[ececfd]绿色[-]解锁\"", scene.game.Do("screen " + skills + "/item_0"));
			Assert.Contains("LV \"Lv.1\"", scene.game.Do("screen " + skills + "/item_4"));
			scene.game.Do("click " + skills + "/item_1/BtnAdd");
			scene.game.Do("click " + skills + "/item_1/100101");
			Assert.Contains("LV \"Lv.2\"", scene.game.Do("screen " + Page + "/SkillDialog"));
			scene.game.Do("click " + Page + "/SkillDialog/BtnClose");

			// With 50 silver the raise is refused with 银币不足, and both coins and the skill level
			// stay as they were.
			scene.role.Coins = 50;
			scene.game.Do("click " + skills + "/item_2/BtnAdd");
			Assert.Contains("银币不足", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRemindPanel"));
			Assert.Equal(50, scene.role.Coins);
			Assert.Equal(1, scene.role.FindHero(1001).SkillLevel(2));

			scene.game.Do("click " + Page + "/MainElement/BtnType/BtnFive");
			scene.game.Do("click " + Page + "/MainElement/PanelType/FivePanel/ButtonStarInfo");
			Assert.StartsWith("AttributePanel", scene.game.Do("screen " + Page + "/MainElement/PanelType/FivePanel/AttributePanel"));
		}

		[Fact]
		public void ASubMaterialOpenedInTheCraftIsTheOneCrafted()
		{
			// 张翼德's (1014) first piece 精铁剑 (5201) is crafted from 铁剑 (5101), and that from its chips.
			using MainScene scene = new MainScene(role =>
			{
				role.Heroes.Add(new GameServer.Hero { Id = 1014 });
				role.Items[6101] = 5;
				role.Items[110] = 2;
				role.Items[111] = 2;
			});
			const string Wear = "UIRoot/Camera/XHGameManage/XHHeroWearEquipPanel";
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHMainScenePanel/WindowPanel/ZoomTarget/Zoom/ElementOne/Btn0");
			// 张翼德 is the only hero, so he is item_0.
			scene.game.Do("click " + List + "/PanelType" + Rows + "/item_0");
			scene.game.Do("click " + One + "/EquipList/Equip_1");
			scene.game.Do("click " + Wear + "/Theleft/Element/BtnCom");
			// Equip1 opens the sub-material 铁剑 in the craft, so the formula button crafts it from
			// 6101 rather than the piece above it. That leaves one 5101 and 500 of 1000 silver.
			scene.game.Do("click " + Wear + "/RightPanel/Element/Panel_1/ItemS/Equip1");
			scene.game.Do("click " + Wear + "/RightPanel/Element/Panel_1/ButtonCompFormula");
			Assert.Equal(1, scene.role.Count(5101));
			Assert.Equal(500, scene.role.Coins);
			// With only 铁剑 made the piece itself is still uncrafted, so no equip button is
			// offered.
			Assert.DoesNotContain("BtnEquip", scene.game.Do("screen " + Wear + "/Theleft/Element"));
		}

		[Fact]
		public void AStarRaisedAheadOfTheStarsBeforeItShowsItsLevel()
		{
			using MainScene scene = new MainScene(role =>
			{
				Setup(role);
				role.Level = 25;
				role.Heroes[0].Level = 11;
				// Star record 2 is raised while record 1 is not: 天枢 shows 0/15 and 天璇 1/15.
				role.Heroes[0].StarMap[2] = 1;
			});
			OpenPage(scene);
			scene.game.Do("click " + Page + "/MainElement/BtnType/BtnFive");
			Assert.Matches("天枢\"\n.*Point \"0/15\"(.|\n)*天璇\"\n.*Point \"1/15\"", scene.game.Do("screen " + Page + "/MainElement/PanelType/FivePanel/StarPanel" + Rows));
		}

		[Fact]
		public void TooFewStonesOpenTheirSourceWhoseStageSweeps()
		{
			using MainScene scene = new MainScene(Setup);
			OpenPage(scene);
			// The hero has none of the stones a star raise needs, so the tap opens their source
			// panel instead.
			scene.game.Do("click " + One + "/SttributeOne/RoleStar");
			string source = scene.game.Do("screen UIRoot/Camera/XHGameManage/SourcePanel");
			Assert.Contains("Desc \"[FCFDF5]武将招募\"", source);
			Assert.Contains("Desc \"[FCFDF5]第1章 关卡1-1\"", source);
			Assert.Contains("Type \"(第1波)\"", source);
			// Sweeping stage 1-1 costs 6 of the 60 stamina and one of the two 113 items.
			scene.game.Do("click UIRoot/Camera/XHGameManage/SourcePanel/Parent" + Rows + "/1_1/1_1");
			Assert.Contains("LevelLabel \"第 1 次\"", scene.game.Do("screen UIRoot/Camera/SweepPanel"));
			Assert.Equal(54, scene.role.Stamina);
			Assert.Equal(1, scene.role.Items[113]);
		}

		[Fact]
		public void BackpackSourcesFindAnEquipmentsChipAndCountTheStones()
		{
			using MainScene scene = new MainScene(role =>
			{
				role.Items[5101] = 1;
				role.Items[3009] = 20;
			});
			const string Backpack = "UIRoot/Camera/XHGameManage/XHBackpackPanel";
			// Btn2 of the same town element opens the backpack.
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHMainScenePanel/WindowPanel/ZoomTarget/Zoom/ElementOne/Btn2");
			// RightBtn opens the sources of the selected item, here the chip of piece 5101 at
			// stage 1-2.
			scene.game.Do("click " + Backpack + "/LeftElement/Element/Bottom/RightBtn");
			Assert.Matches("1_4(.|\n)*铁剑碎片(.|\n)*第1章 关卡1-2", scene.game.Do("screen UIRoot/Camera/XHGameManage/SourcePanel"));
			scene.game.Do("click UIRoot/Camera/XHGameManage/SourcePanel/BtnClose");
			// BtnThree switches to the tab holding item 3009, whose source shows the held count
			// against the need, 20/20.
			scene.game.Do("click " + Backpack + "/RightElement/BtnType/BtnThree");
			scene.game.Do("click " + Backpack + "/LeftElement/Element/Bottom/RightBtn");
			Assert.Contains("Number \"(20/20)\"", scene.game.Do("screen UIRoot/Camera/XHGameManage/SourcePanel"));
		}

		/// <summary>Opens fast level from the backpack's experience item (101: 100 experience a use).</summary>
		static MainScene FastLevel()
		{
			MainScene scene = new MainScene(role =>
			{
				role.Heroes.Add(new GameServer.Hero { Id = 1001 });
				role.Items[101] = 3;
				// Role level 10 is set with the hero at 1, so the role's level is no cap here.
				role.Level = 10;
			});
			// LeftBtn of the backpack opens fast level for the experience item.
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHMainScenePanel/WindowPanel/ZoomTarget/Zoom/ElementOne/Btn2");
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHBackpackPanel/LeftElement/Element/Bottom/LeftBtn");
			return scene;
		}

		const string Upgrade = "UIRoot/Camera/XHGameManage/XHUpgradeHeroPanel";

		[Fact]
		public void FastLevelSpendsAnExperienceItemForEachPress()
		{
			using MainScene scene = FastLevel();
			// Before any press: three items, hero level 1 at 0/50.
			Assert.Matches("Number \"3\"(.|\n)*LV \"等级: 1\"(.|\n)*\"0/50\"", scene.game.Do("screen " + Upgrade));
			scene.game.Do("click " + Upgrade + "/PanelType" + Rows + "/item_0/Head");
			// One press adds 100 experience. 50 fills level 1, leaving 50/100 at level 2 and 2
			// items.
			Assert.Matches("Number \"2\"(.|\n)*LV \"等级: 2\"(.|\n)*\"50/100\"", scene.game.Do("screen " + Upgrade));
			Assert.Contains("恭喜你升级了", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRemindPanel"));
			Assert.Equal(2, scene.role.FindHero(1001).Level);
			Assert.Equal(50, scene.role.FindHero(1001).Exp);
			Assert.Equal(2, scene.role.Items[101]);
		}

		[Fact]
		public void ARefusedFastLevelPutsTheHeroBack()
		{
			using MainScene scene = FastLevel();
			// Without the item the press is refused with 突飞令不足.
			scene.role.Items.Remove(101);
			scene.game.Do("click " + Upgrade + "/PanelType" + Rows + "/item_0/Head");
			Assert.Contains("突飞令不足", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRemindPanel"));
			scene.role.Items[101] = 3;
			scene.game.Do("click " + Upgrade + "/PanelType" + Rows + "/item_0/Head");
			Assert.Matches("Number \"2\"(.|\n)*LV \"等级: 2\"(.|\n)*\"50/100\"", scene.game.Do("screen " + Upgrade));
			// After the refusal a press with items again gives the same result as a first press,
			// 50 experience at level 2, so the refused press changed nothing.
			Assert.Equal(50, scene.role.FindHero(1001).Exp);
		}
	}
}
