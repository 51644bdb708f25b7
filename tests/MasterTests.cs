/*
 * Drives the master building's panel through the game client and checks both the screen dumps and
 * the role that the test server holds afterwards. Each test builds a MainScene whose setup hook
 * edits the role before the game enters. It then taps the master model to open the panel and
 * switches between the attributes, skills, wings and artifact tabs. The path constants are built
 * on each other: One, Four and Five all extend Panel, so a node renamed inside Panel moves every
 * tab path.
 */
using System.Linq;
using Xunit;

namespace Tests
{
	public class MasterTests
	{
		/// <summary>
		/// The master building's model in the town; every test opens the panel by tapping it.
		/// </summary>
		const string Master = "XHManager2DElement/XHMainScene2D/DragMove/Model/Master";
		const string Panel = "UIRoot/Camera/XHGameManage/XHMasterPanel";
		/// <summary>
		/// Only the active tab is on screen, so dumping an inactive one returns no active object,
		/// as the skills test checks for Four.
		/// </summary>
		const string One = Panel + "/MainElement/PanelType/OnePanel";
		const string Four = Panel + "/MainElement/PanelType/FourPanel";
		const string Five = Panel + "/MainElement/PanelType/FivePanel";

		/// <summary>
		/// Star rise and advance both land on the server at once: Star goes from 1 to 2 and spends
		/// 10 of item 8001 (30 to 20), and the advance takes Color to 2 and uses up the worn
		/// pieces.
		/// </summary>
		[Fact]
		public void TheMastersPageShowsTheServerAndStarAdvanceAndEquipChangeIt()
		{
			using MainScene scene = new MainScene(role =>
			{
				// The info card reads these values back as LV 5 and Exp 20/500.
				role.Level = 5;
				role.Exp = 20;
				// The six pieces 5101 to 5106 are worn by the one-key equip before the advance;
				// after the advance, 5101 is gone from the items.
				role.Items[8001] = 30;
				for (int id = 5101; id <= 5106; id++)
					role.Items[id] = 1;
			});
			scene.game.Do("click " + Master);
			string info = scene.game.Do("screen " + One + "/HeroInfo");
			Assert.Contains("Name \"[ECDCD6]主公\"", info);
			Assert.Contains("LV \"[AC8A6E]等  级: 5\"", info);
			Assert.Contains("Exp \"[AC8A6E]经  验: 20/500\"", info);

			// The star result panel compares before and after values, 1 against 1.1 for each of
			// three rows.
			scene.game.Do("click " + One + "/SttributeOne/RoleStar");
			string star = scene.game.Do("screen " + Panel + "/RewardHeroPanel");
			Assert.Contains("Value \"1\n1\n1\"", star);
			Assert.Contains("ValueTwo \"1.1\n1.1\n1.1\"", star);
			Assert.Equal(2, scene.role.Masters[0].Star);
			Assert.Equal(20, scene.role.Items[8001]);

			// The result panel is dismissed first, so that the next taps reach the attributes page
			// beneath it.
			scene.game.Do("click " + Panel + "/RewardHeroPanel/BoxCollider");
			scene.game.Do("click " + One + "/BtnAKeyEquip");
			// An empty State label means slot 1 now wears its piece; compare 可装备 in the next test
			// for a slot that can be filled.
			Assert.Contains("State \"\"", scene.game.Do("screen " + One + "/EquipList/Equip_1"));
			scene.game.Do("click " + One + "/BtnAdvance");
			// The advance result comes up after an animation, so rightName is read only after the
			// wait.
			scene.game.Do("wait 3");
			Assert.Contains("rightName \"[FFFCF3]主公+2\"", scene.game.Do("screen " + Panel + "/RewardHeroPanel"));
			Assert.Equal(2, scene.role.Masters[0].Color);
			// The key itself is removed, not left at zero.
			Assert.DoesNotContain(5101, scene.role.Items.Keys);
		}

		/// <summary>
		/// One slot wears a piece already held and the next crafts its piece; with no item 8001
		/// held, the star tap opens the source panel and does not rise.
		/// </summary>
		[Fact]
		public void ASlotWearsOrCraftsItsPieceAndAStarShortOfStonesShowsWhereTheyDrop()
		{
			using MainScene scene = new MainScene(role =>
			{
				// 5101 goes straight onto slot 1; the other items are held for crafting slot 2's
				// piece, whose product 5102 ends up in the items.
				role.Items[5101] = 1;
				role.Items[6102] = 5;
				role.Items[110] = 1;
				role.Items[111] = 1;
			});
			const string Wear = "UIRoot/Camera/XHGameManage/XHHeroWearEquipPanel";
			scene.game.Do("click " + Master);
			scene.game.Do("click " + One + "/EquipList/Equip_1");
			scene.game.Do("click " + Wear + "/Theleft/Element/BtnEquip");
			scene.game.Do("click " + One + "/EquipList/Equip_2");
			scene.game.Do("click " + Wear + "/Theleft/Element/BtnCom");
			scene.game.Do("click " + Wear + "/RightPanel/Element/Panel_1/ButtonCompFormula");
			Assert.Contains("State \"\"", scene.game.Do("screen " + One + "/EquipList/Equip_1"));
			// The crafted piece is only held: slot 2 shows 可装备, while Worn[1] holds the piece worn
			// on slot 1.
			Assert.Contains("State \"可装备\"", scene.game.Do("screen " + One + "/EquipList/Equip_2"));
			Assert.Equal(5101, scene.role.Masters[0].Worn[1]);
			Assert.Equal(1, scene.role.Items[5102]);

			scene.game.Do("click " + One + "/SttributeOne/RoleStar");
			Assert.Contains("Name \"[E9DDC3]主公魂石\"", scene.game.Do("screen UIRoot/Camera/XHGameManage/SourcePanel"));
			// Short of stones, Star stays at 1, and the tap only points to where they drop.
			Assert.Equal(1, scene.role.Masters[0].Star);
		}

		/// <summary>
		/// One skill rise costs silver (coins end at 900), and unlocking master 50002 lets ToPlay
		/// make it the fighting master on the server.
		/// </summary>
		[Fact]
		public void SkillsRiseForSilverAndAnUnlockedMasterGoesIntoBattle()
		{
			using MainScene scene = new MainScene(role =>
			{
				role.Level = 30;
				// The 20 of item 8001 are there for the unlock of master 50002 further down.
				role.Items[8001] = 20;
			});
			scene.game.Do("click " + Master);
			scene.game.Do("click " + Panel + "/MainElement/BtnType/BtnTwo");
			string page = Panel + "/MainElement/PanelType/TwoPanel/SkillPanel/GridPanel/Panel/UIChild/Page_0";
			// BtnAdd on row item_1 raises that skill by one level at once, to Lv.2 with value 120.
			scene.game.Do("click " + page + "/item_1/BtnAdd");
			string skill = scene.game.Do("screen " + page + "/item_1");
			Assert.Contains("LV \"Lv.2\"", skill);
			Assert.Contains("Value \"120\"", skill);
			Assert.Equal(900, scene.role.Coins);
			// Skill 6 (slot 0) waits for the next colour; skill 4 is open at the first.
			Assert.Contains("Lock", scene.game.Do("screen " + page + "/item_0"));
			Assert.Contains("LV \"Lv.1\"", scene.game.Do("screen " + page + "/item_4"));

			// Another master's head from the wings tab goes back to the attributes.
			scene.game.Do("click " + Panel + "/MainElement/BtnType/BtnFour");
			scene.game.Do("click " + Panel + "/MasterHeadPanel/Zoom/50002");
			// An inactive tab dumps as no active object rather than as an empty tree, which these
			// two asserts rely on.
			Assert.StartsWith("OnePanel", scene.game.Do("screen " + One));
			Assert.StartsWith("no active object", scene.game.Do("screen " + Four));
			scene.game.Do("click " + One + "/SttributeOne/UnLock");
			// The unlock result panel appears after an animation, hence the wait before reading
			// 霸主+1.
			scene.game.Do("wait 2");
			Assert.Contains("Label \"[FFFCF3]霸主+1\"", scene.game.Do("screen " + Panel + "/RewardHeroPanel"));
			scene.game.Do("click " + Panel + "/RewardHeroPanel/BtnOk");
			scene.game.Do("click " + One + "/ToPlay");
			// ToPlay changes MasterId on the server without any further step.
			Assert.Equal(50002, scene.role.MasterId);
		}

		/// <summary>
		/// The wing currency on the title bar goes from 100 to 40 for a wing costing 60. Wearing it
		/// sets WingSeq, one advance spends 10 of item 102, and one accepted cultivation spends one
		/// of item 103.
		/// </summary>
		[Fact]
		public void TheWingShopSellsAWingThatTheWingsTabWearsAdvancesAndCultivates()
		{
			using MainScene scene = new MainScene(role =>
			{
				role.Level = 30;
				// 15 of item 102 show as 15/10 against one advance and leave 5; 3 of item 103
				// leave 2 after one cultivation.
				role.Items[102] = 15;
				role.Items[103] = 3;
			});
			const string Shop = "UIRoot/Camera/XHGameManage/XHShopPanel";
			scene.game.Do("click " + Master);
			scene.game.Do("click " + Panel + "/MainElement/BtnType/BtnFour");
			// With no wing worn, tapping the wing info leads to the shop rather than to an equip
			// list.
			Assert.Contains("Name \"未装备\"", scene.game.Do("screen " + Four + "/WingInfo"));
			scene.game.Do("click " + Four + "/WingInfo");
			scene.game.Do("click " + Shop + "/BtnType/BtnThree");
			string goods = scene.game.Do("screen " + Shop + "/PanelType");
			Assert.Contains("Title \"[FCF9F0]凤翼\"", goods);
			Assert.Contains("Value \"[DFCF94]60\"", goods);
			scene.game.Do("click " + Shop + "/PanelType/ThreePanel/GridPanel/Panel/UIChild/Page_0/70001");
			scene.game.Do("click " + Shop + "/XHInputPanel/ButtonOk");
			Assert.Contains("Wing \"[dfd093]40\"", scene.game.Do("screen " + MainScene.Title));
			// Closing through the title bar and reopening the master panel makes the wings tab
			// list the bought wing.
			scene.game.Do("click " + MainScene.Title + "/Element/BtnClose");
			scene.game.Do("click " + Master);
			scene.game.Do("click " + Panel + "/MainElement/BtnType/BtnFour");
			scene.game.Do("click " + Four + "/WingInfo");
			string equip = scene.game.Do("screen UIRoot/Camera/XHGameManage/XHMasterEquipPanel/EquipInfo");
			Assert.Contains("Name \"凤翼\"", equip);
			Assert.Contains("Pow \"0\"", equip);
			// Entry 1 of the equip list wears the wing, and WingSeq becomes 1.
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHMasterEquipPanel/EquipInfo/1");
			string wings = scene.game.Do("screen " + Four);
			Assert.Contains("Name \"凤翼\"", wings);
			Assert.Contains("Label \"0/100\"", wings);
			Assert.Contains("Label \"15/10\"", wings);
			Assert.Equal(1, scene.role.WingSeq);

			// The advance takes Color from 1 to 2 and raises the attack bar's limit from 100 to
			// 200.
			scene.game.Do("click " + Four + "/WingAdvance");
			Assert.Contains("Label \"0/200\"", scene.game.Do("screen " + Four + "/Attack"));
			Assert.Equal(2, scene.role.Wings[0].Color);
			Assert.Equal(5, scene.role.Items[102]);

			scene.game.Do("click " + Four + "/LowCultivate");
			scene.game.Do("click " + Four + "/WingCultivate");
			Assert.Contains("AddValue \"+10\"", scene.game.Do("screen " + Four + "/Attack"));
			// The rolled +10 is only shown until WingCultivateOk accepts it; the server still
			// holds 0.
			Assert.Equal(0, scene.role.Wings[0].Att);
			scene.game.Do("click " + Four + "/peiyanshuanzhe/WingCultivateOk");
			Assert.Contains("Label \"10/200\"", scene.game.Do("screen " + Four + "/Attack"));
			// Accepting applies the same +10 to attack, hp and defence.
			Assert.Equal(new[] { 10, 10, 10 }, new[] { scene.role.Wings[0].Att, scene.role.Wings[0].Hp, scene.role.Wings[0].Def });
			Assert.Equal(2, scene.role.Items[103]);
		}

		/// <summary>
		/// Each step is traced on the role: a strengthen spends one of item 114 (10 to 9), two
		/// feeds of 6101 give star 2 with 10 exp, and the product spends 5 more of 114 (9 to 4) for
		/// colour 2.
		/// </summary>
		[Fact]
		public void TheArtifactTabStrengthensFeedsItsStarAndMakesAProduct()
		{
			using MainScene scene = new MainScene(role =>
			{
				role.Level = 35;
				role.Items[114] = 10;
				role.Items[6101] = 3;
				foreach (int id in new[] { 106, 107, 108 })
					role.Items[id] = 1;
			});
			scene.game.Do("click " + Master);
			scene.game.Do("click " + Panel + "/MainElement/BtnType/BtnFive");
			string streng = scene.game.Do("screen " + Five + "/StrengPanel");
			Assert.Contains("name \"[ECDEC4]轩辕剑\"", streng);
			Assert.Contains("Number \"10\"", streng);
			scene.game.Do("click " + Five + "/StrengPanel/StrengOk");
			streng = scene.game.Do("screen " + Five + "/StrengPanel");
			// The substring from "level" skips the earlier Value labels, so the match lands on the
			// level row.
			Assert.Contains("Value \"1\"", streng.Substring(streng.IndexOf("level")));
			Assert.Contains("Number \"9\"", streng);
			Assert.Equal(1, scene.role.WeaponLevel);

			scene.game.Do("click " + Five + "/BtnStar");
			string item = Five + "/StarPanel/ArtifaceStarPanel/GridPanel/Panel/UIChild/Page_0/item_0";
			scene.game.Do("click " + item);
			// Each tap on item_0 adds one of 6101 to the pending feed, shown as 2/3 of the 3 held.
			scene.game.Do("click " + item);
			Assert.Contains("Number \"2/3\"", scene.game.Do("screen " + item));
			scene.game.Do("click " + Five + "/StarPanel/StarOk");
			// StarOk spends the two pending 6101 and leaves 1.
			Assert.Equal((2, 10, 1), (scene.role.WeaponStar, scene.role.WeaponStarExp, scene.role.Items[6101]));

			scene.game.Do("click " + Five + "/BtnProduct");
			// The label reads 9/5: nine of item 114 are held after the strengthen, against five
			// needed.
			Assert.Contains("Number \"9/5\"", scene.game.Do("screen " + Five + "/ProductPanel/Prop/1"));
			scene.game.Do("click " + Five + "/ProductPanel/ProductOk");
			Assert.Contains("name \"[FFFCF3]轩辕剑+2\"", scene.game.Do("screen " + Five + "/ProductPanel/Left"));
			Assert.Equal(2, scene.role.WeaponColor);
			Assert.Equal(4, scene.role.Items[114]);
		}
	}
}
