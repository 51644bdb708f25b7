/*
 * Computes combat power and colour-tagged attribute text for heroes, masters, weapons, equipment,
 * skills and star maps from the XML and player-data managers. GetHeroFightDesc is the main path:
 * it picks colour and star tables by role and adds master wing and weapon bonuses or hero star-map
 * bonuses. It then folds eleven attributes into power and a newline list, and totals worn
 * equipment through CompHeroEquipAttribute and GetFightBasicValue into addPower and equipDesc.
 * CompSkillValueDesc fills numeric placeholders in skill text, and its id 101 reads back the first
 * lines GetHeroFightDesc wrote, so that call must come first on the same XHHeroDesc. Ids 1 to 11
 * run attack, speed, rang, hp, defense, hit, eva, crit, toughness, kill, guard, while display text
 * runs attack, hp, defense, speed, rang, then the same tail.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


/// <summary>
/// Stateless helper that turns hero, master, weapon, equipment, skill and star data into combat
/// power numbers and colour-tagged display text.
/// </summary>
public class XHGameDescInfo
{
		private static XHGameDescInfo instance;
		/// <summary>
		/// The constructor is public, so callers can create instances besides Instance; with no
		/// per-instance state they behave the same.
		/// </summary>
		public XHGameDescInfo()
		{
		}
	
		/// <summary>
		/// Lazily created on first access with no locking, so it is only meant to be touched from
		/// the Unity main thread.
		/// </summary>
		public static XHGameDescInfo Instance {
				get {
						if (instance == null)
								instance = new XHGameDescInfo ();
						return instance;
				}
		}
		
		/// <summary>
		/// Builds a hero or master summary: power sums base stats plus bonuses, fightBascDesc holds
		/// eleven newline-separated values, and addPower/equipDesc cover worn equipment. Both power
		/// totals are truncated to whole numbers at the end.
		/// </summary>
		public XHHeroDesc GetHeroFightDesc(XHHeroAttribute hero, XHRoleType type)
		{
			XHHeroDesc optimalDesc = new XHHeroDesc();
			XHHeroXMLColor heroColorXml = null;
			XHHeroXMLStar heroStar  = null;
			// Only Hero reads the hero tables; every other role value reads the master tables,
			// whereas the bonus branch below singles out Master.
			if (type== XHRoleType.Hero) {
				// The colour entry supplies base values and the star entry supplies per-level
				// growth, so colour sets the starting point and star sets the slope of each
				// attribute.
				heroColorXml = XHHeroXMLDataManage.Instance.GetHeroColorXmlDataByColor(hero.heroXml.heroID, hero.heroXml.heroColor);
				heroStar = XHHeroXMLDataManage.Instance.GetHeroStarDataByStar(hero.heroXml.heroID, hero.star);
			}else{
				heroColorXml = XHMasterXmlDataManage.Instance.GetMasterColorXmlDataByColor(hero.heroXml.heroID, hero.heroXml.heroColor);
				heroStar = XHMasterXmlDataManage.Instance.GetMasterStarDataByStar(hero.heroXml.heroID, hero.star);
			}
			// Growth applies from level 2 onward, so a level 1 hero gets only base values.
			// Example: base attack 50, growth 4, level 6 gives 50 + 5 * 4 = 70.
			int level = hero.heroXml.heroLevel - 1;			
			// Gathers role-specific extras, either the master's weapon or the hero star-map
			// bonuses, separately from worn equipment, which is counted later into addPower
			// instead of power.
			XHFightAttribute heroFightAttributeL = new XHFightAttribute();
			// These three stay 0 for a hero, since only the master branch sets them, so adding
			// them below changes nothing in that case.
			int tempASSpeed = 0;
			int tempArmor = 0;
			int tempHp = 0;
			if (type == XHRoleType.Master) {
				// The wing bonus list is read as attack, armor and HP at indices 0 to 2. Any
				// non-empty list must hold at least three entries, or indexing throws.
				if(XHMasterDataManage.Instance._masterWingData.proList.Count>0)
				{
					tempASSpeed = XHMasterDataManage.Instance._masterWingData.proList[0];
					tempArmor = XHMasterDataManage.Instance._masterWingData.proList[1];
					tempHp = XHMasterDataManage.Instance._masterWingData.proList[2];
				}
				// The weapon bonus applies only when heroState is 0, and weaponDesc stays unset
				// otherwise.
				if(hero.heroState == 0)
				{
					// The weapon values make a string round trip: MasterWeaponValue joins eleven
					// numbers with '_', and WeapAddEquipValue parses them back with
					// GetIntInterception and adds them by position, while the same string is also
					// kept in weaponDesc.
					string weaponStr = MasterWeaponValue(hero);
					optimalDesc.weaponDesc = weaponStr;
					heroFightAttributeL = WeapAddEquipValue(heroFightAttributeL,weaponStr);
				}
				
			}
			else
				heroFightAttributeL = HeroStarValue(heroFightAttributeL);
			//玩家攻击
			float ff = heroColorXml.heroBasicAttk + level * heroStar.heroArgAttk;
			// Example: base attack 50, growth 4 at level 6, wing value 10 and weapon or star
			// attack 3 add 50 + 20 + 10 + 3 = 83 to power and write "83" as the first text line.
			optimalDesc.power += (ff + (int)tempASSpeed + heroFightAttributeL.attack);
			// The text uses the float's own ToString, so fractional growth can show decimals here
			// even though power is truncated at the end.
			optimalDesc.fightBascDesc += (ff + (int)tempASSpeed + heroFightAttributeL.attack).ToString() + "\n";
			//玩家生命
			ff = heroColorXml.heroBasicHP + level * heroStar.heroArgHP; 
			// Wing values feed only attack, HP and defense; the other eight attributes get only
			// weapon or star bonuses.
			optimalDesc.power +=(ff + (int)tempHp + heroFightAttributeL.hp);
			optimalDesc.fightBascDesc += (ff + (int)tempHp + heroFightAttributeL.hp).ToString() + "\n";
			//玩家防御
			ff = heroColorXml.heroBasicDefense + level * heroStar.heroArgDefense; 
			optimalDesc.power +=(ff + (int)tempArmor + heroFightAttributeL.defense);
			optimalDesc.fightBascDesc += (ff + (int)tempArmor + heroFightAttributeL.defense).ToString() + "\n";
			//玩家攻速
			ff = heroColorXml.heroBasicSpeed + level * heroStar.heroArgSpeed; 
			optimalDesc.power +=(ff + heroFightAttributeL.speed);
			// From speed on, the text shows only the base-plus-growth value, while power still
			// includes the bonus. The first three lines include bonuses in both.
			optimalDesc.fightBascDesc += ff.ToString() + "\n";
			//玩家攻击距离
			ff = heroColorXml.heroBasicRang + level * heroStar.heroArgRang; 
			optimalDesc.power +=(ff + heroFightAttributeL.rang);
			optimalDesc.fightBascDesc += ff.ToString() + "\n";
			//玩家命中
			ff = heroColorXml.heroBasicHit + level * heroStar.heroArgHit; 
			optimalDesc.power += (ff + heroFightAttributeL.hit);
			optimalDesc.fightBascDesc += ff.ToString() + "\n";
			//玩家闪避
			ff = heroColorXml.heroBasicEva + level * heroStar.heroArgEva; 
			optimalDesc.power +=(ff + heroFightAttributeL.eva);
			optimalDesc.fightBascDesc += ff.ToString() + "\n";
			//玩家暴击
			ff = heroColorXml.heroBasicCrit + level * heroStar.heroArgCrit;
			optimalDesc.power += (ff + heroFightAttributeL.crit);
			optimalDesc.fightBascDesc += ff.ToString() + "\n";
			//玩家韧性
			ff = heroColorXml.heroBasicToughness + level * heroStar.heroArgToughness;
			optimalDesc.power += (ff + heroFightAttributeL.toughness);
			optimalDesc.fightBascDesc += ff.ToString() + "\n";
			//玩家必杀
			ff = heroColorXml.heroBasicKill + level * heroStar.heroArgKill;
			optimalDesc.power += (ff + heroFightAttributeL.kill);
			optimalDesc.fightBascDesc += ff.ToString() + "\n";
			//玩家守护
			ff = heroColorXml.heroBasicGuard + level * heroStar.heroArgGuard;
			optimalDesc.power += (ff + heroFightAttributeL.guard);
			// The last value has no trailing newline. SkillValue reads this text back split on
			// '\n' and takes element 0 as attack, so the line order matters.
			optimalDesc.fightBascDesc +=  ff.ToString();

			//角色装备描述
			XHFightAttribute heroFightAttribute = CompHeroEquipAttribute(hero.wearList);
			
			// Example: two worn items with attack 12 and 8 add 20 to addPower and write "20[-]" as
			// the first equipDesc line; power itself does not include equipment.
			optimalDesc.addPower += heroFightAttribute.attack;
			// Equipment text order is attack, hp, defense, speed, and so on. SkillValue also reads
			// element 0 of equipDesc as the attack bonus.
			optimalDesc.equipDesc += WearEquipDesc(heroFightAttribute.attack);
			
			optimalDesc.addPower += heroFightAttribute.hp;
			optimalDesc.equipDesc += WearEquipDesc(heroFightAttribute.hp);
			
			optimalDesc.addPower += heroFightAttribute.defense;
			optimalDesc.equipDesc += WearEquipDesc(heroFightAttribute.defense);
			
			optimalDesc.addPower += heroFightAttribute.speed;
			optimalDesc.equipDesc += WearEquipDesc(heroFightAttribute.speed);
			
			optimalDesc.addPower += heroFightAttribute.rang;
			optimalDesc.equipDesc += WearEquipDesc(heroFightAttribute.rang);
			
			optimalDesc.addPower += heroFightAttribute.hit;
			optimalDesc.equipDesc += WearEquipDesc(heroFightAttribute.hit);
			
			optimalDesc.addPower += heroFightAttribute.eva;
			optimalDesc.equipDesc += WearEquipDesc(heroFightAttribute.eva);

			optimalDesc.addPower += heroFightAttribute.crit;
			optimalDesc.equipDesc += WearEquipDesc(heroFightAttribute.crit);
			
			optimalDesc.addPower += heroFightAttribute.toughness;
			optimalDesc.equipDesc += WearEquipDesc(heroFightAttribute.toughness);
			
			optimalDesc.addPower += heroFightAttribute.kill;
			optimalDesc.equipDesc += WearEquipDesc(heroFightAttribute.kill);
			
			optimalDesc.addPower += heroFightAttribute.guard;
			optimalDesc.equipDesc += WearEquipDesc(heroFightAttribute.guard);
			

			

			
			// The (int) cast truncates toward zero, so a total of 123.9 is stored as 123; this
			// happens once, after all attributes are summed, not per attribute.
			optimalDesc.power = (int)optimalDesc.power;
			optimalDesc.addPower = (int)optimalDesc.addPower;

			return optimalDesc;
		}


		//武将技能描述所要的属性值
		public float GetSkillValue(List<XHTowerSkill> skillList, int index, int level)
		{
			// Sums one attribute across every skill in the list at the same level, with index in
			// id order (1 attack, 2 speed, 3 rang, 4 hp, 5 defense, up to 11 guard); any other
			// index matches no case and yields 0, as does an empty list. Example: attack values
			// "10:2" and "5:1" with index 1 at level 3 give (10 + 4) + (5 + 2) = 21.
			float value = 0;
			int length = skillList.Count;
			for(int i =0; i<length; i++)
			{
				switch(index)
				{
				case 1:
						value += ComValueSkill(skillList[i].attack, level);
						break;

				case 2:
						value += ComValueSkill(skillList[i].speed, level);
						break;

				case 3:
						value += ComValueSkill(skillList[i].rang, level);
						break;

				case 4:
						value += ComValueSkill(skillList[i].hp, level);
						break;

				case 5:
						value += ComValueSkill(skillList[i].defense, level);
						break;

				case 6:
						value += ComValueSkill(skillList[i].hit, level);
						break;

				case 7:
						value += ComValueSkill(skillList[i].eva, level);
						break;

				case 8:
						value += ComValueSkill(skillList[i].crit, level);
						break;

				case 9:
						value += ComValueSkill(skillList[i].toughness, level);
						break;

				case 10:
						value += ComValueSkill(skillList[i].kill, level);
						break;

				case 11:
						value += ComValueSkill(skillList[i].guard, level);
						break;
				}
			}
			return value;
		}

		/// <summary>
		/// Coms the value skill.
		/// </summary>
		/// <returns>The value skill.</returns>
		/// <param name="str">String.</param>
		/// <param name="level">Level.</param>
		private float ComValueSkill(string str, int level)
		{						
			// Expects "base:growth". A string without ':' counts as 0. Example: "10:2.5" at level
			// 3 gives 10 + 2 * 2.5 = 15.
			List<string> strStartNum_2 = XHPublicFunction.GetStrInterception(str, ':');
			if(strStartNum_2.Count==1)
				return 0;
		
			// float.Parse follows the current thread culture, so the data's decimal separator must
			// match it; a non-numeric part throws FormatException, and parts after the second are
			// ignored.
			return float.Parse(strStartNum_2[0]) + (level -1) * float.Parse(strStartNum_2[1]);
		}

		/// <summary>
		/// Maps the '_'-separated weapon string by position in the order built by
		/// MasterWeaponValue. Entries past the eleventh are ignored.
		/// </summary>
		private XHFightAttribute WeapAddEquipValue(XHFightAttribute equip ,string weapon)
		{
			List<int> equipFight = XHPublicFunction.GetIntInterception(weapon, '_');
			int length = equipFight.Count;
			// Attributes beyond the parsed count keep their incoming values, so a short string
			// adds only to the leading attributes.
			for(int i=0; i<length; i++)
			{
				if(i== 0)
					equip.attack += equipFight[i];
				else if(i == 1)
					equip.hp += equipFight[i];
				else if(i == 2)
					equip.defense += equipFight[i];
				else if(i == 3)
					equip.speed += equipFight[i];
				else if(i == 4)
					equip.rang += equipFight[i];
				else if(i == 5)
					equip.hit += equipFight[i];
				else if(i == 6)
					equip.eva += equipFight[i];
				else if(i == 7)
					equip.crit += equipFight[i];
				else if(i == 8)
					equip.toughness += equipFight[i];
				else if(i == 9)
					equip.kill += equipFight[i];
				else if(i == 10)
					equip.guard += equipFight[i];
			}
			
			return equip;
		}
	
	
	/// <summary>
	/// Produces eleven '_'-joined values for the current master weapon, in the order attack, hp,
	/// defense, speed, rang, hit, eva, crit, toughness, kill, guard. WeapAddEquipValue relies on
	/// this order.
	/// </summary>
	public string MasterWeaponValue(XHHeroAttribute master)
	{
		// Weapon level, colour and star come from the shared XHMasterDataManage state and only
		// weaponId comes from master, so the result describes the weapon stored there whichever
		// master is passed.
		XHMasterWeapon weapon = XHMasterDataManage.Instance.masterWeapon;
		XHArtifact xhArtifact = XHMasterXmlDataManage.Instance.GetArtifactByColorID(weapon.color, master.heroXml.weaponId);
		XHHeroXMLStar star = XHMasterXmlDataManage.Instance.GetArtifactStarByStar(weapon.star, master.heroXml.weaponId);
		
		
		//角色装备描述
		string optimalDesc = string.Empty;
		char sign = '_'; 
		// Growth again starts at level 2. Example: base attack 30, growth 2 and weapon level 4
		// give 30 + 3 * 2 = 36 as the first field.
		int a = weapon.level - 1;
		optimalDesc = (xhArtifact.weapColor.heroBasicAttk + a * star.heroArgAttk).ToString() + sign;
		optimalDesc += (xhArtifact.weapColor.heroBasicHP + a * star.heroArgHP).ToString() + sign;
		optimalDesc += (xhArtifact.weapColor.heroBasicDefense + a * star.heroArgDefense).ToString() + sign;
		optimalDesc += (xhArtifact.weapColor.heroBasicSpeed + a * star.heroArgSpeed).ToString() + sign;
		optimalDesc += (xhArtifact.weapColor.heroBasicRang + a * star.heroArgRang).ToString() + sign;
		optimalDesc += (xhArtifact.weapColor.heroBasicHit + a * star.heroArgHit).ToString() + sign;
		optimalDesc += (xhArtifact.weapColor.heroBasicEva + a * star.heroArgEva).ToString() + sign;
		optimalDesc += (xhArtifact.weapColor.heroBasicCrit + a * star.heroArgCrit).ToString() + sign;
		optimalDesc += (xhArtifact.weapColor.heroBasicToughness + a * star.heroArgToughness).ToString() + sign;
		optimalDesc += (xhArtifact.weapColor.heroBasicKill + a * star.heroArgKill).ToString() + sign;
		// The last value has no trailing separator, so splitting on '_' gives exactly eleven
		// fields.
		optimalDesc += (xhArtifact.weapColor.heroBasicGuard + a * star.heroArgGuard).ToString();
		
		return optimalDesc;
	}
		
	public XHFightAttribute HeroStarValue(XHFightAttribute equipFight)
	{
		// The star list comes from XHHeroDataManage rather than from a hero argument, so every
		// hero passed to GetHeroFightDesc receives the same star bonus.
		List<XHStarInfo> starList = XHHeroDataManage.Instance.heroStarInfoList;
		int length = starList.Count;
		XHStarMap starMap = null;
		for(int i= 0; i<length; i++)
		{
			// Every star level from 1 up to the reached level adds its own bonus, so bonuses
			// accumulate. A starLv of 0 adds nothing.
			for(int j = 1; j <= starList[i].starLv; j++)
			{
				// Example: a star at starLv 3 whose level 1, 2 and 3 maps give attack 5, 5 and 10
				// adds 20 to attack; an attributeId outside 1 to 11 adds nothing.
				starMap = XHHeroXMLDataManage.Instance.GetStarMap(starList[i].starId, j);
				if(starMap.attributeId == 1)
					equipFight.attack += starMap.attributeValue;
				else if(starMap.attributeId == 2)
					equipFight.speed += starMap.attributeValue;
				else if(starMap.attributeId == 3)
					equipFight.rang += starMap.attributeValue;
				else if(starMap.attributeId == 4)
					equipFight.hp += starMap.attributeValue;
				else if(starMap.attributeId == 5)
					equipFight.defense += starMap.attributeValue;
				else if(starMap.attributeId == 6)
					equipFight.hit += starMap.attributeValue;
				else if(starMap.attributeId == 7)
					equipFight.eva += starMap.attributeValue;
				else if(starMap.attributeId == 8)
					equipFight.crit += starMap.attributeValue;
				else if(starMap.attributeId == 9)
					equipFight.toughness += starMap.attributeValue;
				else if(starMap.attributeId == 10)
					equipFight.kill += starMap.attributeValue;
				else if(starMap.attributeId == 11)
					equipFight.guard += starMap.attributeValue;
			}
		}
		
		return equipFight;
	}
		
		
		/// <summary>
		/// Zero values give an empty line, so only attributes that are present are listed. Negative
		/// values are still shown.
		/// </summary>
		public string CompValue(float value, string desc)
		{
			if(value ==0)
				return string.Empty;
			else
				return XHWordTextDesc.Instance.DescAttribColor + desc + ":  " + "[-]" +  ((int)value).ToString() + "\n";
		}
		//装备属性全部英雄的描述筹码
		public string WearEquipDesc(float value)
		{
			// A positive value becomes its truncated number plus the "[-]" colour close and a
			// newline, so 7.8 gives "7[-]\n" and 0.5 gives "0[-]\n".
			string addStr = ((int)value).ToString();
			if(value <= 0)
				addStr = "\n";
			else
				addStr += "[-]\n";
			
			return  addStr;
		}
		//装备属性全部英雄的描述筹码
		public string FightArgValueDesc(float value, string addStr, int index)
		{
			// A positive fraction is printed times 100 after GetFightDesc(index) and addStr, so
			// 0.15 reads as roughly 15% followed by a space; zero or negative values add nothing.
			if(value <= 0)
				return string.Empty;
			else
				return XHWordTextDesc.Instance.GetFightDesc(index) + addStr + value * 100 + "% ";
		}
		//武将技能、师父技能的参数描述
		public string ArgValueStr(XHHeroFate fate, string addStr)
		{
			string arg = string.Empty;
			// The index passed with each field follows the id order (1 attack, 2 speed, 3 rang, 4
			// hp and so on), so GetFightDesc labels line up; a fate with no positive field yields
			// an empty string.
			arg += FightArgValueDesc(fate.addFight.attack, addStr, 1); 
			
			arg += FightArgValueDesc(fate.addFight.speed, addStr, 2);
			
			arg += FightArgValueDesc(fate.addFight.rang, addStr, 3);
			
			arg += FightArgValueDesc(fate.addFight.hp, addStr, 4);
			
			arg += FightArgValueDesc(fate.addFight.defense, addStr, 5);
			
			arg += FightArgValueDesc(fate.addFight.hit, addStr, 6);
			
			arg += FightArgValueDesc(fate.addFight.eva, addStr, 7);
			
			arg += FightArgValueDesc(fate.addFight.crit, addStr, 8);
			
			arg += FightArgValueDesc(fate.addFight.toughness, addStr, 9);
			
			arg += FightArgValueDesc(fate.addFight.kill, addStr, 10);
			
			arg += FightArgValueDesc(fate.addFight.guard, addStr, 11);
			
			return arg;
		}
		
		//英雄武器的描述
		public XHHeroDesc GetWeaponDesc(XHHeroXMLColor weapColor, XHHeroXMLStar heroStar, int level)
		{
			XHHeroDesc optimalDesc = new XHHeroDesc();
			// Shifting the level makes a level 1 weapon show base values only; power here sums all
			// eleven raw values without the truncation GetHeroFightDesc applies, and weaponDesc
			// lists only non-zero ones in display order.
			level -= 1;
			float atk = weapColor.heroBasicAttk + level * heroStar.heroArgAttk;
			optimalDesc.power +=(atk);
			optimalDesc.weaponDesc+=CompValue(atk,"攻击");
			
			atk = weapColor.heroBasicHP + level * heroStar.heroArgHP;
			optimalDesc.power +=(atk);
			optimalDesc.weaponDesc += CompValue(atk,"生命");
			
			atk = weapColor.heroBasicDefense + level * heroStar.heroArgDefense;
			optimalDesc.power +=(atk);
			optimalDesc.weaponDesc += CompValue(atk,"防御");
			
			atk = weapColor.heroBasicSpeed + level * heroStar.heroArgSpeed;
			optimalDesc.power +=(atk);
			optimalDesc.weaponDesc += CompValue(atk,"攻速");
			
			atk = weapColor.heroBasicRang + level * heroStar.heroArgRang;
			optimalDesc.power +=(atk);
			optimalDesc.weaponDesc += CompValue(atk,"范围");
			
			atk = weapColor.heroBasicHit + level * heroStar.heroArgHit;
			optimalDesc.power +=(atk);
			optimalDesc.weaponDesc += CompValue(atk,"命中"); 
			
			atk = weapColor.heroBasicEva + level * heroStar.heroArgEva;
			optimalDesc.power += (atk);
			optimalDesc.weaponDesc += CompValue(atk, "闪避");
			
			atk = weapColor.heroBasicCrit + level * heroStar.heroArgCrit;
			optimalDesc.power +=(atk);
			optimalDesc.weaponDesc += CompValue(atk,"暴击");
			
			atk = weapColor.heroBasicToughness + level * heroStar.heroArgToughness;
			optimalDesc.power += (atk);
			optimalDesc.weaponDesc += CompValue(atk,"韧性");
			
			atk =  weapColor.heroBasicKill + level * heroStar.heroArgKill;
			optimalDesc.power += (atk);
			optimalDesc.weaponDesc += CompValue(atk, "必杀");
			
			atk =  weapColor.heroBasicGuard + level * heroStar.heroArgGuard;
			optimalDesc.power += atk;
			optimalDesc.weaponDesc += CompValue(atk, "守护");
			
			return optimalDesc;
		}
		
		//全部装备的描述
		public XHFightAttribute CompHeroEquipAttribute(List<XHHeroServerWearEquip> wearEquipList)
		{
			XHFightAttribute heroFightAttribute = new XHFightAttribute();
			
			// An empty list returns the newly constructed attribute; each counted item goes
			// through GetFightBasicValue, which returns the accumulator for reassignment.
			int length = wearEquipList.Count;
			for(int i = 0; i<length; i++)
			{
				// Only equipment with eqState 0 counts toward the stats.
				if(wearEquipList[i].eqState == 0)
				{
					heroFightAttribute = GetFightBasicValue(wearEquipList[i].eqId, heroFightAttribute);
				}
			}
			
			return heroFightAttribute;
		}
		//筹码装备基础属性
		public XHFightAttribute GetFightBasicValue(int eqId, XHFightAttribute equipFight)
		{
			// An eqId with no item data returns the accumulator unchanged, so a missing item
			// counts as no bonus rather than failing.
			XHItemAttribute equipXml = XHBackPackXMLDataManage.Instance.GetItemXmlByID(XHPropType.equipType, eqId);
			if (equipXml == null)
			{
				return equipFight;
			}
			// fightAttValue lists which attribute ids (1 to 11) the item has. Each id takes the
			// value at position id-1 in fightAttriList, so that list must hold eleven entries.
			List<float> strStartNum = XHPublicFunction.GetFloatInterception(equipXml.fightAttValue, '|');
			int length = strStartNum.Count;
			for(int j=0; j<length; j++)
			{
				// Each listed id adds the value at its slot, and a repeated id adds that slot
				// twice. Example: fightAttValue "1|4" with slots 0 and 3 holding 20 and 100 adds
				// attack 20 and hp 100; unlisted slots are ignored even if non-zero.
				if(strStartNum[j]==1)
					equipFight.attack += equipXml.fightAttriList[0];
				else if(strStartNum[j] == 2)
					equipFight.speed += equipXml.fightAttriList[1];
				else if(strStartNum[j]==3)
					equipFight.rang += equipXml.fightAttriList[2];
				else if(strStartNum[j]==4)
					equipFight.hp += equipXml.fightAttriList[3];
				else if(strStartNum[j]==5)
					equipFight.defense += equipXml.fightAttriList[4];
				else if(strStartNum[j]==6)
					equipFight.hit += equipXml.fightAttriList[5];
				else if(strStartNum[j]==7)
					equipFight.eva += equipXml.fightAttriList[6];
				else if(strStartNum[j]==8)
					equipFight.crit += equipXml.fightAttriList[7];
				else if(strStartNum[j]==9)
					equipFight.toughness += equipXml.fightAttriList[8];
				else if(strStartNum[j]==10)
					equipFight.kill += equipXml.fightAttriList[9];
				else if(strStartNum[j]==11)
					equipFight.guard += equipXml.fightAttriList[10];
			}
			
			return equipFight;
		}
		//筹码装備描述
		public XHEquipDesc GetEquipDesc(int eqId)
		{
			XHEquipDesc desc = new XHEquipDesc();
			
			XHFightAttribute equipFight = new XHFightAttribute();
			// Produces eleven lines in display order (attack, hp, defense, speed, rang, hit, eva,
			// crit, toughness, kill, guard) through WearEquipDesc, so absent attributes still
			// occupy an empty line.
			equipFight = GetFightBasicValue(eqId, equipFight);
			desc.introduce += WearEquipDesc(equipFight.attack);
			desc.introduce += WearEquipDesc(equipFight.hp);
			desc.introduce += WearEquipDesc(equipFight.defense);
			desc.introduce += WearEquipDesc(equipFight.speed);
			desc.introduce += WearEquipDesc(equipFight.rang);
			desc.introduce += WearEquipDesc(equipFight.hit);
			desc.introduce += WearEquipDesc(equipFight.eva);
			desc.introduce += WearEquipDesc(equipFight.crit);
			desc.introduce += WearEquipDesc(equipFight.toughness);
			desc.introduce += WearEquipDesc(equipFight.kill);
			desc.introduce += WearEquipDesc(equipFight.guard);
			
			return desc;
		}
		
		//筹码装备描述
		public XHEquipDesc GetEquipDesc(XHItemAttribute equip)
		{
			XHEquipDesc desc = new XHEquipDesc();
			
			// Reads every fightAttriList slot directly, ignoring fightAttValue, unlike
			// GetFightBasicValue. Attack, speed, toughness, kill and guard go to rightDesc, and
			// range, HP, defense, hit, eva and crit go to leftDesc, each in slot order.
			desc.rightDesc += EquipDesc(equip.fightAttriList[0],"攻击");
			desc.rightDesc += EquipDesc(equip.fightAttriList[1],"攻速");
			
			desc.leftDesc += EquipDesc(equip.fightAttriList[2],"范围");
			
			desc.leftDesc += EquipDesc(equip.fightAttriList[3],"生命");
			
			desc.leftDesc += EquipDesc(equip.fightAttriList[4],"防御");
			
			desc.leftDesc += EquipDesc(equip.fightAttriList[5],"命中");
			
			desc.leftDesc += EquipDesc(equip.fightAttriList[6],"闪避");
			
			desc.leftDesc += EquipDesc(equip.fightAttriList[7],"暴击");
			
			desc.rightDesc += EquipDesc(equip.fightAttriList[8],"韧性");
			
			desc.rightDesc += EquipDesc(equip.fightAttriList[9],"必杀");
			
			desc.rightDesc += EquipDesc(equip.fightAttriList[10],"守护");
			
			desc.introduce = equip.itemDescOne;
			
			// A null or empty itemDescOne is replaced with fixed text saying the description is
			// empty.
			if(string.IsNullOrEmpty(desc.introduce))
				desc.introduce = "描述为空";
			
			return desc;
		}
		
		//筹码装备描述
		public string GetEquipDescByEquip(XHItemAttribute equip)
		{
			// Lines follow raw slot order 0 to 10, labelled with GetFightAttribute(slot + 1), so
			// they run in id order rather than display order; like GetEquipDesc(XHItemAttribute),
			// this ignores fightAttValue.
			string optimalDesc = WearEquipDesc(equip.fightAttriList[0],0);
			optimalDesc += WearEquipDesc(equip.fightAttriList[1],1);
			optimalDesc += WearEquipDesc(equip.fightAttriList[2],2);
			optimalDesc += WearEquipDesc(equip.fightAttriList[3],3);
			optimalDesc += WearEquipDesc(equip.fightAttriList[4],4);
			optimalDesc += WearEquipDesc(equip.fightAttriList[5],5);
			optimalDesc += WearEquipDesc(equip.fightAttriList[6],6);
			optimalDesc += WearEquipDesc(equip.fightAttriList[7],7);
			optimalDesc += WearEquipDesc(equip.fightAttriList[8],8);
			optimalDesc += WearEquipDesc(equip.fightAttriList[9],9);
			optimalDesc += WearEquipDesc(equip.fightAttriList[10],10);
			
			return optimalDesc;
		}
		
		//装备属性某一行 英雄的描述筹码
		public string WearEquipDesc(float value, int index)
		{
			// Non-positive values still return a newline, so the row count stays at eleven,
			// whereas EquipDesc drops such rows entirely.
			if(value <= 0)
				return "\n";
			
			return XHWordTextDesc.Instance.GetFightAttribute(index + 1) + "[-]" + ((int)value).ToString() + "\n";
		}
		
		//筹码装备具体某一属性描述
		public string EquipDesc(float value,string desc)
		{
			// Returning an empty string for non-positive values shrinks the column instead of
			// leaving a blank row.
			if(value <= 0)
				return string.Empty;
			return XHWordTextDesc.Instance.EquipAttribColor + desc + ":  " + "[-]" +  ((int)value).ToString() + "\n";
		}
		
		//始终属性的变化
		public string CompSkillValueDesc(XHTowerSkill skill, int level, XHHeroDesc heroDesc)
		{
			string desc = string.Empty;
			// The skill text is split on braces. Parts made only of digits are ids that get
			// replaced with computed values, and all other parts are copied as they are.
			string[ ] parts = XHPublicFunction.GetStrTwoInterception(skill.skillDesc, '{', '}');
			
			int length = parts.Length;
			for( int i = 0; i < length; i++)
			{
				if(IsNumberic(parts[i]))
				{
					// Only id 101 uses heroDesc; the other ids depend only on the skill strings
					// and level.
					desc += SkillValue(parts[i], skill, level, heroDesc);
				}
				else
					desc += parts[i];
				
			}
			
			return desc;
		}
		
		
		private bool IsNumberic(string message) 
		{ 
			// ^\d+$ requires at least one digit and nothing else, so an empty part, "-1" or "1.5"
			// counts as plain text; in .NET, \d also matches other Unicode decimal digits and $
			// also matches before a final newline.
			System.Text.RegularExpressions.Regex rex = 
				new System.Text.RegularExpressions.Regex(@"^\d+$"); 
        	if (rex.IsMatch(message)) 
	        	return true; 
	       	else 
	    	   	return false; 
		} 
		
		//始终属性的变化
		private string SkillValue(string index, XHTowerSkill skillValue, int level, XHHeroDesc heroDesc)
		{
			List<float> skilllv = new List<float>();
			// Ids 101 to 105 read the skill_ and add_ fields, and 1 to 11 follow the attribute id
			// order. A digit-only id not listed here leaves skilllv empty, and the indexing below
			// then throws ArgumentOutOfRangeException.
			switch (index)
			{
				case "101":
						skilllv = XHPublicFunction.GetFloatInterception(skillValue.skill_attack, ':');
						break;
				case "102":
						skilllv = XHPublicFunction.GetFloatInterception(skillValue.add_attack, ':');
						break;
				case "103":
						skilllv = XHPublicFunction.GetFloatInterception(skillValue.add_hit, ':');
						break;
				case "104":
						skilllv = XHPublicFunction.GetFloatInterception(skillValue.add_crit, ':');
						break;
				case "105":
						skilllv = XHPublicFunction.GetFloatInterception(skillValue.add_kill, ':');
						break;
				case "1":
						skilllv = XHPublicFunction.GetFloatInterception(skillValue.attack, ':');
						break;
				case "2":
						skilllv = XHPublicFunction.GetFloatInterception(skillValue.speed, ':');
						break;
				case "3":
						skilllv = XHPublicFunction.GetFloatInterception(skillValue.rang, ':');
						break;
				case "4":
						skilllv = XHPublicFunction.GetFloatInterception(skillValue.hp, ':');
						break;
				case "5":
						skilllv = XHPublicFunction.GetFloatInterception(skillValue.defense, ':');
						break;
				case "6":
						skilllv = XHPublicFunction.GetFloatInterception(skillValue.hit, ':');
						break;
				case "7":
						skilllv = XHPublicFunction.GetFloatInterception(skillValue.eva, ':');
						break;
				case "8":
						skilllv = XHPublicFunction.GetFloatInterception(skillValue.crit, ':');
						break;
				case "9":
						skilllv = XHPublicFunction.GetFloatInterception(skillValue.toughness, ':');
						break;
				case "10":
						skilllv = XHPublicFunction.GetFloatInterception(skillValue.kill, ':');
						break;
				case "11":
						skilllv = XHPublicFunction.GetFloatInterception(skillValue.guard, ':');
						break;
			}
			
			
			// Id 101 adds the hero's current attack total and equipment attack to the skill's own
			// value. Both are parsed from the first line of the description strings.
			if(index == "101")
			{
				
				// Example: skill_attack "20:5" at level 3 gives 20 + 2 * 5 = 30; if the first
				// parsed values of fightBascDesc and equipDesc are 83 and 20, the text shows 133.
				float pre = skilllv[0] + (level - 1) * skilllv[1];
				
				List<float> fightDesc =XHPublicFunction.GetFloatInterception(heroDesc.fightBascDesc, '\n');
				List<float> wearDesc =XHPublicFunction.GetFloatInterception(heroDesc.equipDesc, '\n');
				if(fightDesc.Count > 0)
					pre += fightDesc[0];
				
				if(wearDesc.Count > 0)
					pre += wearDesc[0];
				// The leading "[-]" closes the colour of the surrounding text, then
				// EquipAttribColor opens the number's colour and the final "[-]" closes it; the
				// value is truncated toward zero.
				return"[-]" +  XHWordTextDesc.Instance.EquipAttribColor+ ((int)pre).ToString() + "[-]";
			}
			
			//加成属性
			return "[-]"+ XHWordTextDesc.Instance.EquipAttribColor+  ((int)(skilllv[0] + (level - 1) * skilllv[1])).ToString() + "[-]";
		}
		
		//羁绊显示详情
		public List<XHStarMapAttributeValue> StarMapAttribute()
		{
			// Returns exactly eleven entries, ids 1 to 11 in order, each the sum of the
			// reached-level bonuses of stars with that id. Example: two stars on attack with
			// reached values 5 and 8 make entry 1 equal 13.
			List<XHStarInfo> starInfoList = XHHeroDataManage.Instance.heroStarInfoList;
			int length = starInfoList.Count;
			List<XHStarMapAttributeValue> starMapList = new List<XHStarMapAttributeValue>();
			// Pre-fills one entry for each attribute id from 1 to 11. A star whose attributeId is
			// outside that range is dropped silently.
			for(int i = 1; i<12; i++)
			{
				XHStarMapAttributeValue starMapAV = new XHStarMapAttributeValue();
				starMapAV.starMapAttribeId = i;
				starMapList.Add(starMapAV);
			}
			XHStarMap starMap = null;
			
			for(int i = 0; i<length; i++)
			{
				// Unlike HeroStarValue, this takes only the bonus at the reached level, not the
				// total of all lower levels.
				starMap = XHHeroXMLDataManage.Instance.GetStarMap(starInfoList[i].starId, starInfoList[i].starLv);
				// starAV only carries the id and value for the comparison and is never added to
				// the list; its value goes into the pre-filled entry with the same id.
				XHStarMapAttributeValue starAV = new XHStarMapAttributeValue();
				starAV.starMapAttribeId = starMap.attributeId;
				starAV.starMapValue = starMap.attributeValue;
				
				int starMapLength = starMapList.Count;
				for(int j=0; j<starMapLength; j++)
				{
					if(starAV.starMapAttribeId == starMapList[j].starMapAttribeId)
					{
						starMapList[j].starMapValue += starAV.starMapValue;
						// Ids in the pre-filled list are unique, so stopping at the first match is
						// enough.
						break;
					}
				}
			}
			
			return starMapList;
		}
}
