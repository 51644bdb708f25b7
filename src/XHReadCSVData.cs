/*
 * Turns comma-separated game tables into typed records and passes each record to the data manager
 * that stores it. Apart from ReadVIPTXT, each Read method asks TFResources.LoadTableData for a
 * "CSV/"-prefixed asset. In its callback it runs AssetLoadCSV, which fills the shared Array field
 * with the table's data rows, then walks those rows by fixed column index. Number cells are parsed
 * with int.Parse or invariant-culture float.Parse, and list cells are handed to XHPublicFunction
 * helpers. Every table goes through the same Array field on the one shared instance, so a callback
 * must read its rows before another table is loaded into that field. The item tables share their
 * first four columns through PublicAttribute, while ReadVIPTXT splits its text on '|' by itself.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using VeldeNix;

public class XHReadCSVData
{
    /// <summary>
    /// Data rows of the table last passed to AssetLoadCSV, without that text's first and last
    /// lines. Each inner array holds one row's comma-split cells, so rows can differ in length. It
    /// is null from the reset at the start of AssetLoadCSV until that method finishes, and it stays
    /// null if the asset text is null.
    /// </summary>
    private string[][] Array;
    /// <summary>
    /// Raw lines of the last table, split on '\r' with '\n' removed. AssetLoadCSV builds the cell
    /// rows from these lines.
    /// </summary>
    private string[] lineArray;

    /// <summary>
    /// Created when the type is initialised, so the getter's null branch is only a fallback. Every
    /// caller shares this one object and therefore its Array.
    /// </summary>
    private static XHReadCSVData instance = new XHReadCSVData();
    public static XHReadCSVData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new XHReadCSVData();
            }
            return instance;
        }

    }

    static LoaderInfo.CallBack rc = null;
    /// <summary>
    /// Fills XHVIPLimitTXTDesc.limitDesc from the VIPTXT table. Each '\r'-separated line is cut at
    /// '|': the first piece becomes the integer key and the remaining pieces become that key's
    /// list. For a line whose pieces are 3, a and b, key 3 maps to [a, b]. Unlike AssetLoadCSV, it
    /// keeps every line, including the first and the last.
    /// </summary>
    public void ReadVIPTXT()
    {
        TFResources.LoadTableData("CSV/VIPTXT", delegate(Object json)
        {
            TextAsset text = json as TextAsset;
            string[] tempTextStr;
            // Only '\r' is split on, so in CRLF text each line after the first still starts with
            // '\n'. The key goes through int.Parse, whose default style allows leading and
            // trailing whitespace, so a piece like "\n3" still parses as 3.
            tempTextStr = text.text.Split('\r'); //按行分
            int tempi;

            for (tempi = 0; tempi < tempTextStr.Length; tempi++)
            {
                List<string> list = new List<string>();
                list = XHPublicFunction.GetStrInterception(tempTextStr[tempi], '|'); //按“|”分
                // A line that yields no pieces makes list[0] throw. A non-numeric first piece
                // makes int.Parse throw FormatException, which ends the callback partway through
                // the table.
                string tempNum = list[0];
                // Drops the key so that only the description pieces remain. Remove deletes the
                // first element equal to list[0], which is the key entry itself.
                list.Remove(list[0]);              
                XHVIPLimitTXTDesc.limitDesc.Add(int.Parse(tempNum), list);
            }
        }, false);



    }
    //读取CSV文件
    public void AssetLoadCSV(TextAsset csv)
    {
        // Both fields are cleared first, so a null text leaves no rows from an earlier table
        // behind.
        Array = null;
        lineArray = null;
        string s = csv.text; //获得CSV文本
        if (s == null) return;
        // "\r"[0] is the char '\r'. In CRLF text every line after the first then starts with '\n',
        // which the loop strips. Cells are split on bare commas with no quote handling, so no
        // cell's text can contain a comma.
        lineArray = s.Split("\r"[0]); //按“\r”分割符分割CSV文件
        int length = lineArray.Length; //CSV文件总行数
        // Holds every line, including the first and the last, before they are trimmed away below.
        string[][] array2 = new string[length][];
        for (int i = 0; i < length; ++i)
        {
            lineArray[i] = lineArray[i].Replace("\n", string.Empty); 
            array2[i] = lineArray[i].Split(','); //对每行文本按“，”分割
        }
        Array = new string[length - 2][];
        for (int i = 1; i < length - 1; ++i) //除去第一行和最后一行
        {
            Array[i - 1] = array2[i];
        }
    }
    //读取道具CSV
    public void ReadItemCSVData(string filePath)
    {
        // Item table layout: columns 0-3 through PublicAttribute. Then itemOverlap, price, price
        // argument, two descriptions, icon, button string and source fill columns 4-11. Each row
        // becomes one XHItemAttribute saved with SaveItemData.
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件                  
            // The row count is read straight after AssetLoadCSV, because Array is replaced as soon
            // as the next table is loaded into it.
            int numItem = Array.Length;
            for (int i = 0; i < numItem; ++i)
            {
                XHItemAttribute itemData = new XHItemAttribute();

                // PublicAttribute returns a fresh XHItemAttribute already holding columns 0-3. It
                // replaces the object created just above, and the remaining columns are written
                // onto it.
                itemData = PublicAttribute(i);


                // A row with fewer cells than the highest index read throws
                // IndexOutOfRangeException at the first missing column. A non-integer cell throws
                // FormatException. Either one stops the rest of the table, and this holds for
                // every reader below.
                itemData.itemOverlap = System.Int32.Parse(Array[i][4]);

                itemData.itemPrice = System.Int32.Parse(Array[i][5]);
                itemData.itemPriceArg = System.Int32.Parse(Array[i][6]);
                itemData.itemDescOne = Array[i][7];
                itemData.itemDescTwo = Array[i][8];

                itemData.itemSingle.iconId = Array[i][9];
                itemData.itemShow_Btn = Array[i][10];

                itemData.source = Array[i][11];

                XHBackPackXMLDataManage.Instance.SaveItemData(itemData);
            }
        }, false);

  
    }
    //读取礼包CSV  
    public void ReadGiftCSVData(string filePath)
    {
        // Gift table layout: itemUseLevel, itemVipLevel, itemOverlap, price and price argument in
        // columns 4-8, icon at 9, description at 10, button string at 11 and the reward cell at
        // 12. The order differs from the plain item table, so the columns cannot be shared.
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件     


            int numItem = Array.Length;

            for (int i = 0; i < numItem; ++i)
            {
                XHItemAttribute itemData = new XHItemAttribute();

                itemData = PublicAttribute(i);

                itemData.itemUseLevel = System.Int32.Parse(Array[i][4]);

                itemData.itemVipLevel = System.Int32.Parse(Array[i][5]);

                itemData.itemOverlap = System.Int32.Parse(Array[i][6]);

                itemData.itemPrice = System.Int32.Parse(Array[i][7]);

                itemData.itemPriceArg = System.Int32.Parse(Array[i][8]);

                itemData.itemSingle.iconId = Array[i][9];

                itemData.itemDescOne = Array[i][10];

                itemData.itemShow_Btn = Array[i][11];

                // The whole reward cell goes to GetGiftReward, which builds itemRewardList. The
                // cell needs a separator other than ',', because commas have already split the
                // row.
                itemData.itemRewardList = XHPublicFunction.GetGiftReward(Array[i][12]);

                XHBackPackXMLDataManage.Instance.SaveItemData(itemData);
            }
        }, false);

 
    }
    //读取装备碎片CSV  
    public void ReadEquipChipCSVData(string filePath)
    {
        // Equipment chip layout: itemOverlap, price and price argument in columns 4-6, icon at 7,
        // button string at 8, description at 9, source at 10 and addExp at 11. Here the icon comes
        // before the description, unlike the item table.
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件 


            int numItem = Array.Length;

            for (int i = 0; i < numItem; ++i)
            {
                XHItemAttribute itemData = new XHItemAttribute();

                itemData = PublicAttribute(i);

                itemData.itemOverlap = System.Int32.Parse(Array[i][4]);

                itemData.itemPrice = System.Int32.Parse(Array[i][5]);

                itemData.itemPriceArg = System.Int32.Parse(Array[i][6]);

                itemData.itemSingle.iconId = Array[i][7];

                itemData.itemShow_Btn = Array[i][8];

                itemData.itemDescOne = Array[i][9];

                itemData.source = Array[i][10];

                itemData.addExp = System.Int32.Parse(Array[i][11]);

                // Chips are stored with SaveDebrisData rather than SaveItemData, the same store
                // the hero stone table uses.
                XHBackPackXMLDataManage.Instance.SaveDebrisData(itemData);
            }
        }, false);

 
    
    }
    //读取装备CSV
    public void ReadEquipCSVData(string filePath)
    {
        // Equipment layout: itemOverlap, price and price argument in columns 4-6, itemPart at 7,
        // itemUseLevel at 8 and the fightAttValue text at 9. Eleven float attributes fill 10-20,
        // then icon, button string, description and composePrice take 21-24, and three material
        // cells take 25-27.
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件 
      
            int numItem = Array.Length;

            for (int i = 0; i < numItem; ++i)
            {
                XHItemAttribute itemData = new XHItemAttribute();


                itemData = PublicAttribute(i);


                itemData.itemOverlap = System.Int32.Parse(Array[i][4]);                

                itemData.itemPrice = System.Int32.Parse(Array[i][5]);
                itemData.itemPriceArg = System.Int32.Parse(Array[i][6]);

                itemData.itemPart = System.Int32.Parse(Array[i][7]);
                itemData.itemUseLevel = System.Int32.Parse(Array[i][8]);

                itemData.fightAttValue = Array[i][9];

                // j runs from 10 to 20, eleven values appended in column order, so
                // fightAttriList[0] is column 10 and fightAttriList[10] is column 20. Each new
                // XHItemAttribute's list receives exactly these eleven entries.
                for (int j = 10; j < 21; j++) //总共有11个基础属性  
                {
                    itemData.fightAttriList.Add(float.Parse(Array[i][j], CultureInfo.InvariantCulture));

                }
                itemData.itemSingle.iconId = Array[i][21];
                itemData.itemShow_Btn = Array[i][22];
                itemData.itemDescOne = Array[i][23];
                itemData.composePrice = System.Int32.Parse(Array[i][24]);


                // The first three integers GetIntInterception returns from the ':'-separated cell
                // are read as id, type id and number. If the cell splits into 3001, 2 and 5, the
                // material is id 3001, type 2, count 5. Fewer than three values makes the index
                // reads throw.
                List<int> tempMaterial = XHPublicFunction.GetIntInterception(Array[i][25], ':');//第一个材料

                itemData.equipMaterial1.id = tempMaterial[0];
                itemData.equipMaterial1.typeId = tempMaterial[1];
                itemData.equipMaterial1.number = tempMaterial[2];
                // The first material is the piece's chip: the backpack and the source panel read
                // it as the item it is combined from.
                itemData.itemCombId = tempMaterial[0].ToString();
                // With the example split of 3001, 2 and 5, itemCombId becomes "3001" and
                // itemCombNum becomes 5.
                itemData.itemCombNum = tempMaterial[2];

                   // tempMaterial is reassigned, so each material reads only from its own cell.
                   tempMaterial = XHPublicFunction.GetIntInterception(Array[i][26], ':');//第二个材料

                itemData.equipMaterial2.id = tempMaterial[0];
                itemData.equipMaterial2.typeId = tempMaterial[1];
                itemData.equipMaterial2.number = tempMaterial[2];

                   tempMaterial = XHPublicFunction.GetIntInterception(Array[i][27], ':');//第三个材料

                itemData.equipMaterial3.id = tempMaterial[0];
                itemData.equipMaterial3.typeId = tempMaterial[1];
                itemData.equipMaterial3.number = tempMaterial[2];


                XHBackPackXMLDataManage.Instance.SaveItemData(itemData);
            }

        }, false);

    }
    //读取英雄碎片CSV  
    public void ReadHeroStoneCSVData(string filePath)
    {
        // Hero stone layout: itemOverlap, price and price argument in columns 4-6, description at
        // 7, icon at 8, button string at 9 and source at 10. It is saved through SaveDebrisData
        // like the equipment chips.
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件     

            int numItem = Array.Length;

            for (int i = 0; i < numItem; ++i)
            {
                XHItemAttribute itemData = new XHItemAttribute();

                itemData = PublicAttribute(i);

                itemData.itemOverlap = System.Int32.Parse(Array[i][4]);

                itemData.itemPrice = System.Int32.Parse(Array[i][5]);

                itemData.itemPriceArg = System.Int32.Parse(Array[i][6]);

                itemData.itemDescOne = Array[i][7];

                // An empty icon cell leaves iconId as PublicAttribute's fresh object holds it,
                // instead of overwriting it with an empty string.
                if (!string.IsNullOrEmpty(Array[i][8]))
                {
                    itemData.itemSingle.iconId = Array[i][8];
                }

                itemData.itemShow_Btn = Array[i][9];

                itemData.source = Array[i][10];

                XHBackPackXMLDataManage.Instance.SaveDebrisData(itemData);
            }
        }, false);

    }
    /// <summary>
    /// Builds the part that every item table shares from row index of the current Array: item id at
    /// column 0, name at 1, type id at 2 and color at 3. itemType is looked up from the type id
    /// through XHBackPackDataManage.GetBackPackType, so item loading depends on that manager's
    /// lookup.
    /// </summary>
    public XHItemAttribute PublicAttribute(int index)
    {
        XHItemAttribute itemData = new XHItemAttribute();

        itemData.itemSingle.itemId = System.Int32.Parse(Array[index][0]);

        itemData.itemSingle.name = Array[index][1];

        itemData.itemSingle.typeId = System.Int32.Parse(Array[index][2]);

        itemData.itemType = XHBackPackDataManage.Instance.GetBackPackType(itemData.itemSingle.typeId); //类型字符串构造

        itemData.itemSingle.color = System.Int32.Parse(Array[index][3]);

   

        return itemData;
    }

    //读取英雄星级属性表
    public void ReadHeroStarCSVData(string filePath, XHRoleType type)
    {
        // Star rows hold csvID, hero id, star, stone id and stone count in columns 0-4, then
        // eleven multipliers from attack to guard in 5-15. The type argument only picks the store:
        // XHRoleType.Hero goes to the hero manager and any other value goes to the master manager.
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件 

            int numStar = Array.Length;

            for (int i = 0; i < numStar; ++i)
            {
                XHHeroXMLStar starData = new XHHeroXMLStar();

                starData.csvID = System.Int32.Parse(Array[i][0]);

                starData.heroID = System.Int32.Parse(Array[i][1]);

                starData.heroStar = System.Int32.Parse(Array[i][2]);

                starData.heroStoneID = System.Int32.Parse(Array[i][3]);

                starData.heroStoneNumber = System.Int32.Parse(Array[i][4]);

                // float.Parse uses the invariant culture, so decimal cells are read with a dot
                // separator whatever the device's number format.
                starData.heroArgAttk = float.Parse(Array[i][5], CultureInfo.InvariantCulture);

                starData.heroArgSpeed = float.Parse(Array[i][6], CultureInfo.InvariantCulture);

                starData.heroArgRang = float.Parse(Array[i][7], CultureInfo.InvariantCulture);

                starData.heroArgHP = float.Parse(Array[i][8], CultureInfo.InvariantCulture);

                starData.heroArgDefense = float.Parse(Array[i][9], CultureInfo.InvariantCulture);

                starData.heroArgHit = float.Parse(Array[i][10], CultureInfo.InvariantCulture);

                starData.heroArgEva = float.Parse(Array[i][11], CultureInfo.InvariantCulture);

                starData.heroArgCrit = float.Parse(Array[i][12], CultureInfo.InvariantCulture);

                starData.heroArgToughness = float.Parse(Array[i][13], CultureInfo.InvariantCulture);

                starData.heroArgKill = float.Parse(Array[i][14], CultureInfo.InvariantCulture);

                starData.heroArgGuard = float.Parse(Array[i][15], CultureInfo.InvariantCulture);

                if (type == XHRoleType.Hero)
                {
                    XHHeroXMLDataManage.Instance.SaveHeroStarXmlData(starData);
                }
                else
                {
                    XHMasterXmlDataManage.Instance.SaveMasterStarXmlData(starData);
                }

            }
        }, false);

    }

    //读取英雄品质属性表
    public void ReadHeroQualityCSVData(string filePath, XHRoleType type)
    {
        // Quality rows hold csvID, hero id and color, then six ids in columns 3-8 added in order
        // to riseEquipList, then eleven base stats in 9-19. These stats go through int.Parse,
        // unlike the star multipliers, so a decimal cell here throws FormatException.
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件 

            int numStar = Array.Length;

            for (int i = 0; i < numStar; ++i)
            {
                XHHeroXMLColor colorData = new XHHeroXMLColor();

                colorData.csvID = System.Int32.Parse(Array[i][0]);

                colorData.heroID = System.Int32.Parse(Array[i][1]);

                colorData.heroColor = System.Int32.Parse(Array[i][2]);

                for (int j = 3; j < 9; j++) //总共有6件圣装
                {
                    colorData.riseEquipList.Add(System.Int32.Parse(Array[i][j]));

                }

                colorData.heroBasicAttk = System.Int32.Parse(Array[i][9]);

                colorData.heroBasicSpeed = System.Int32.Parse(Array[i][10]);

                colorData.heroBasicRang = System.Int32.Parse(Array[i][11]);

                colorData.heroBasicHP = System.Int32.Parse(Array[i][12]);

                colorData.heroBasicDefense = System.Int32.Parse(Array[i][13]);

                colorData.heroBasicHit = System.Int32.Parse(Array[i][14]);

                colorData.heroBasicEva = System.Int32.Parse(Array[i][15]);

                colorData.heroBasicCrit = System.Int32.Parse(Array[i][16]);

                colorData.heroBasicToughness = System.Int32.Parse(Array[i][17]);

                colorData.heroBasicKill = System.Int32.Parse(Array[i][18]);

                colorData.heroBasicGuard = System.Int32.Parse(Array[i][19]);

                if (type == XHRoleType.Hero)
                {
                    XHHeroXMLDataManage.Instance.SaveHeroColorXmlData(colorData);
                }
                else
                {
                    XHMasterXmlDataManage.Instance.SaveMasterColorXmlData(colorData);
                }
            }
        }, false);

    }

    /// <summary>
    /// 从CSV获取英雄数据
    /// </summary>
    public void ReadHeroCSVData(string filePath, XHRoleType type)
    {
        // Hero and master rows share columns 0-34. These are id, name, description, level, color,
        // star and profession at 0-6; stone id and count at 10-11; required item id and count at
        // 12-13; relationships at 14; ten tower skills at 15-24 and ten PK skills at 25-34.
        // Columns 7-9 are not read.
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件     
            int numHero = Array.Length;
            for (int i = 0; i < numHero; ++i)
            {
                XHHeroXMLAttribute heroData = new XHHeroXMLAttribute();
                heroData.heroID = System.Int32.Parse(Array[i][0]);
                heroData.heroName = Array[i][1];
                heroData.heroDesc = Array[i][2];
                heroData.heroLevel = System.Int32.Parse(Array[i][3]);
                heroData.heroColor = System.Int32.Parse(Array[i][4]);
                heroData.heroStar = System.Int32.Parse(Array[i][5]);

                heroData.heroProfess = System.Int32.Parse(Array[i][6]);
                heroData.heroStoneId = System.Int32.Parse(Array[i][10]);
                heroData.heroStoneNum = System.Int32.Parse(Array[i][11]);
                heroData.heroNeedItemId = System.Int32.Parse(Array[i][12]);
                heroData.heroNeedItemNum = System.Int32.Parse(Array[i][13]);
                // The relationship cell is split on '|' into integer ids, because ',' has already
                // separated the columns.
                heroData.heroRelationship = XHPublicFunction.GetIntInterception(Array[i][14], '|');

                // j runs from 15 to 24 to fill heroTowerSkillList in column order. The next loop
                // starts at 25, so the two skill lists never take the same column.
                for (int j = 15; j < 25; j++) //总共有10个塔防技能
                {
                    heroData.heroTowerSkillList.Add(System.Int32.Parse(Array[i][j]));

                }
                for (int j = 25; j < 35; j++) //总共有10个pk技能
                {
                    heroData.heroPKSkillList.Add(System.Int32.Parse(Array[i][j]));

                }
                // The head icon name is the hero id itself; for example, id 1005 gives "1005". No
                // column holds it.
                heroData.heroHeadIcon = heroData.heroID.ToString();

                // The layouts split at column 35. Master rows put weaponId at 35, which moves
                // energy, energy_arg, pk_speed, pk_rang, int_speed and int_rang one column to the
                // right. A hero row therefore needs 41 cells and a master row 42.
                if (type == XHRoleType.Hero)
                {
                    heroData.energy = System.Int32.Parse(Array[i][35]);
                    heroData.energy_arg = System.Int32.Parse(Array[i][36]);
                    heroData.pk_speed = float.Parse(Array[i][37], CultureInfo.InvariantCulture);
                    heroData.pk_rang = Array[i][38];
                    heroData.int_speed = float.Parse(Array[i][39], CultureInfo.InvariantCulture);
                    heroData.int_rang = System.Int32.Parse(Array[i][40]);
                    XHHeroXMLDataManage.Instance.SaveHeroXmlData(heroData);
                }
                else
                {
                    heroData.weaponId = System.Int32.Parse(Array[i][35]);
                    heroData.energy = System.Int32.Parse(Array[i][36]);
                    heroData.energy_arg = System.Int32.Parse(Array[i][37]);
                    heroData.pk_speed = float.Parse(Array[i][38], CultureInfo.InvariantCulture);
                    heroData.pk_rang = Array[i][39];
                    heroData.int_speed = float.Parse(Array[i][40], CultureInfo.InvariantCulture);
                    heroData.int_rang = System.Int32.Parse(Array[i][41]);

                    XHMasterXmlDataManage.Instance.SaveMasterData(heroData);
                }
            }
        }, false);

 
    }
    //读取英雄缘分属性表
    public void ReadHeroFateCSVData(string filePath)
    {
        // Fate rows hold the id, the member hero ids split on '|', a description and an effect in
        // columns 0-3. Eleven float bonuses then fill addFight from columns 4-14. Every row is
        // stored by the hero manager, since this reader has no master branch.
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件     
            int numHero = Array.Length;
            for (int i = 0; i < numHero; ++i)
            {
                XHHeroFate fateData = new XHHeroFate();

                fateData.fateId = System.Int32.Parse(Array[i][0]);
                fateData.heroIdList = XHPublicFunction.GetIntInterception(Array[i][1], '|');
                fateData.desc = Array[i][2];
                fateData.effect = Array[i][3];             

                fateData.addFight.attack= float.Parse(Array[i][4], CultureInfo.InvariantCulture);
                fateData.addFight.speed = float.Parse(Array[i][5], CultureInfo.InvariantCulture);
                fateData.addFight.rang= float.Parse(Array[i][6], CultureInfo.InvariantCulture);
                fateData.addFight.hp= float.Parse(Array[i][7], CultureInfo.InvariantCulture);
                fateData.addFight.defense= float.Parse(Array[i][8], CultureInfo.InvariantCulture);
                fateData.addFight.hit = float.Parse(Array[i][9], CultureInfo.InvariantCulture);
                fateData.addFight.eva = float.Parse(Array[i][10], CultureInfo.InvariantCulture);
                fateData.addFight.crit= float.Parse(Array[i][11], CultureInfo.InvariantCulture);
                fateData.addFight.toughness = float.Parse(Array[i][12], CultureInfo.InvariantCulture);
                fateData.addFight.kill = float.Parse(Array[i][13], CultureInfo.InvariantCulture);
                fateData.addFight.guard = float.Parse(Array[i][14], CultureInfo.InvariantCulture);


                XHHeroXMLDataManage.Instance.SaveHeroFateXmlData(fateData);
            }

        }, false);

    }
    //读取英雄升级经验属性表
    public void ReadHeroEXPCSVData(string filePath)
    {
        // Each row is one level with its exp value, both integers, saved in file order.
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件 

            int numExp = Array.Length;

            for (int i = 0; i < numExp; ++i)
            {
                XHHeroExp expData = new XHHeroExp();


                expData.level = System.Int32.Parse(Array[i][0]);
                expData.exp = System.Int32.Parse(Array[i][1]);

                XHHeroUpgradeDataManager.Instance.SaveHeroExpData(expData);

            }


        }, false);

    }


    /// <summary>
    /// Returns the cell at a data row and column. It returns an empty string when the table has no
    /// rows, the row is past the end, or the column is at or past the width of the first row. The
    /// width check uses only the first row, and negative indices are not checked. Array must
    /// already be filled by AssetLoadCSV.
    /// </summary>
    private string GetDataByRowAndCol(int nRow, int nCol)
     {
         if (Array.Length <= 0 || nRow >= Array.Length)
         {
             return string.Empty;
         }
         if (nCol >= Array[0].Length)
         {
             return string.Empty;
         }
         return Array[nRow][nCol];    
     }

     /// <summary>
     /// Looks a cell up by row id and column name. Row 0 of Array serves as the column names, and
     /// rows from 1 on are scanned for one whose first cell equals the id written after a newline,
     /// such as "\n7" for id 7. It returns that row's cell under the first column named strName, or
     /// an empty string when Array has no rows, no row matches or no column has that name.
     /// </summary>
     private string GetDataByIdAndName(int nId, string strName)
     {
         if (Array.Length <= 0)
         {
             return string.Empty;
         }
 
         int nRowCount = Array.Length;
         int nColCount = Array[0].Length;
 
         for(int i=1; i<nRowCount; ++i)
         {
             string strId = string.Format("\n{0}", nId);
             if ( Array[i][0] == strId.ToString() )
             {
                 for (int j = 0; j < nColCount; ++j)
                 {
                     if (Array[0][j] == strName)
                     {
                         return Array[i][j];
                     }
                 }
             }
         }
 
         return string.Empty;
     }

    /// <summary>
    /// 读取技能CSV
    /// </summary>
    /// <param name="isTower">是否塔防</param>
    public void ReadHeroSkillCSVData(string filePath, bool isTower, bool isHero)
    {
        // Skill rows share columns 0-29: id, name, needed color, atkNum, type, passive ids split
        // on '|', range, hurtRoad, description, CD, cost, cost item and icon. Seventeen cells from
        // skill_attack to guard follow and are kept as unparsed strings.
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件 

            int numSkill = Array.Length;

            for (int i = 0; i < numSkill; ++i)
            {
                XHTowerSkill skillData = new XHTowerSkill();

                skillData.skillId = System.Int32.Parse(Array[i][0]);

                skillData.skillName = Array[i][1];

                skillData.skillNeedColor = System.Int32.Parse(Array[i][2]);

                skillData.atkNum = System.Int32.Parse(Array[i][3]);

                skillData.skillType = Array[i][4];

                skillData.skillPassiveList = XHPublicFunction.GetIntInterception(Array[i][5], '|');

                skillData.atkRange = float.Parse(Array[i][6], CultureInfo.InvariantCulture);

                skillData.hurtRoad = System.Int32.Parse(Array[i][7]);

                skillData.skillDesc = Array[i][8];

                skillData.skillCD = System.Int32.Parse(Array[i][9]);

                skillData.skillCost = System.Int32.Parse(Array[i][10]);
                skillData.costItem = Array[i][11];

                skillData.skillIcon = Array[i][12];

                skillData.skill_attack = Array[i][13];
                skillData.add_attack = Array[i][14];
                skillData.add_hit = Array[i][15];
                skillData.add_crit = Array[i][16];
                skillData.add_kill = Array[i][17];
                skillData.add_buff_id = Array[i][18];

                skillData.attack = Array[i][19];
                skillData.speed = Array[i][20];
                skillData.rang = Array[i][21];
                skillData.hp = Array[i][22];
                skillData.defense = Array[i][23];
                skillData.hit = Array[i][24];
                skillData.eva = Array[i][25];
                skillData.crit = Array[i][26];
                skillData.toughness = Array[i][27];
                skillData.kill = Array[i][28];
                skillData.guard = Array[i][29];

                // isHero picks the layout of the row's end. Hero rows end with check_time and
                // check_range at 30-31, and isTower picks the tower or PK store. Other rows hold
                // icon_id and act_id at 30-31, the checks at 32-33 and extra_id at 34, and always
                // go to SaveMasterTowerSkill, so isTower is read only for heroes.
                if (isHero == true)
                {
                    skillData.check_time = float.Parse(Array[i][30], CultureInfo.InvariantCulture);
                    skillData.check_range = float.Parse(Array[i][31], CultureInfo.InvariantCulture);

                    if (isTower)
                    {
                        XHHeroXMLDataManage.Instance.SaveHeroTowerSkill(skillData);
                    }
                    else
                    {
                        XHHeroXMLDataManage.Instance.SaveHeroPKSkill(skillData);
                    }
                }
                else
                {
                    skillData.icon_id = Array[i][30];
                    skillData.act_id = Array[i][31];
                    skillData.check_time = float.Parse(Array[i][32], CultureInfo.InvariantCulture);
                    skillData.check_range = float.Parse(Array[i][33], CultureInfo.InvariantCulture);
                    skillData.extra_id = int.Parse(Array[i][34]);

                    XHMasterXmlDataManage.Instance.SaveMasterTowerSkill(skillData);
                }
            }

        }, false);

    }


    public void ReadPostCSVData(string filePath)
    {
        // Mail rows hold id, mail, icon, source, sender, content and paraNum in columns 0-6, one
        // XHPostXml per row.
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件 

            int numerData = Array.Length;

            for (int i = 0; i < numerData; ++i)
            {
                XHPostXml postData = new XHPostXml();

                postData.id = System.Int32.Parse(Array[i][0]);

                postData.mail = Array[i][1];

                postData.icon = Array[i][2];

                postData.source = Array[i][3];

                postData.sender = Array[i][4];

                postData.content = Array[i][5];

                postData.paraNum = int.Parse(Array[i][6]);

                XHPostDataManage.Instance.SavePostXml(postData);

            }

             
 
        }, false);

    }

    //读取游戏消息提示
    public void ReadInitInfoCSVData(string filePath)
    {
        // Each row is an integer id with a value and a description. The value is stored as text,
        // not parsed.
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件 

            int numData = Array.Length;

            for (int i = 0; i < numData; ++i)
            {
                XHLimit limit = new XHLimit();
                limit.id = int.Parse(Array[i][0]);
                limit.value = Array[i][1];
                limit.desc = Array[i][2];

                XHHelpModelCSV.Instance.SaveGameLimitData(limit);
            }


        }, false);

    }

    //读取在线奖励
    public void ReadZXJLAwardCSVData(string filePath)
    {
        // Online reward rows hold the id, a reward cell for GetGiftReward and timee at column 2,
        // after the reward column.
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件 

            int numData = Array.Length;

            for (int i = 0; i < numData; ++i)
            {
                XHOnlineReward reward = new XHOnlineReward();
                reward.id = int.Parse(Array[i][0]);
                reward.rewardList = XHPublicFunction.GetGiftReward(Array[i][1]);
                reward.timee = int.Parse(Array[i][2]);

                XHHelpModelCSV.Instance.SaveOnlineRewardData(reward);
            }


        }, false);



    }

    //读取商店商品
    public void ReadShopGoodsCSVData(string filePath)
    {
        // Each goods row has eight integer columns: id, item id, item type, gold, vip_gold, vip
        // level, color and cost type.
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件 

            int numData = Array.Length;

            for (int i = 0; i < numData; ++i)
            {
                XHShopGoods goods = new XHShopGoods();

                goods.id = int.Parse(Array[i][0]);

                goods.itemId = int.Parse(Array[i][1]);

                goods.item_type = int.Parse(Array[i][2]);

                goods.gold = int.Parse(Array[i][3]);

                goods.vip_gold = int.Parse(Array[i][4]);

                goods.vip_level = int.Parse(Array[i][5]);

                goods.colorId = int.Parse(Array[i][6]);

                goods.costTypeId= int.Parse(Array[i][7]);

                XHHelpModelCSV.Instance.SaveShopGoodsData(goods);
            }


        }, false);

    }

    //读取充值商城
    public void ReadPayCSVData(string filePath,bool isPay)
    {
        // isPay sets how columns 3 and 4 are read: as free_gold and remarks, or as day and
        // day_gold. Columns 0-2 and the name at column 5 are read the same way either way, and the
        // flag is also passed on to SavePayData.
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件 

            int numData = Array.Length;

            for (int i = 0; i < numData; ++i)
            {
                XHPayGoods goods = new XHPayGoods();

                goods.id = int.Parse(Array[i][0]);

                goods.rmb = int.Parse(Array[i][1]);

                goods.gold = int.Parse(Array[i][2]);
                if (isPay)
                {
                    goods.free_gold = int.Parse(Array[i][3]);

                    goods.remarks = Array[i][4];
                }
                else
                {
                    goods.day = int.Parse(Array[i][3]);
                    goods.day_gold = int.Parse(Array[i][4]);
                    // Non-pay rows have no remarks column, so remarks is filled with a fixed "0".
                    goods.remarks = "0";
                }
                goods.name = Array[i][5];

                XHHelpModelCSV.Instance.SavePayData(goods, isPay);
            }


        }, false);

    }
    //读取会员礼包
    public void ReadVIPCSVData(string filePath)
    {
        // Each VIP row has nine integer columns, from id to towerNum. A blank cell throws
        // FormatException, so every column needs a number.
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件 

            int numData = Array.Length;

            for (int i = 0; i < numData; ++i)
            {
                XHVIPLimit vip = new XHVIPLimit();

                vip.id = int.Parse(Array[i][0]);
                vip.vip_Level = int.Parse(Array[i][1]);
                vip.android_gold = int.Parse(Array[i][2]);
                vip.ios_gold = int.Parse(Array[i][3]);
                vip.pack_num= int.Parse (Array[i][4]);
                vip.fight_num = int.Parse (Array[i][5]);
                vip.pk_num= int.Parse (Array[i][6]);
                vip.dj_gj_num = int.Parse (Array[i][7]);
                vip.towerNum = int.Parse(Array[i][8]);

                XHHelpModelCSV.Instance.SaveVipLimitData(vip);
            }


        }, false);
 
    }

    //读取竞技商店商品
    public void ReadArenaShopCSVData(string filePath, bool isArena)
    {
        // Each goods row has eight integer columns. isArena is only passed on to
        // SaveShopGoodsData, so both values of the flag use the same column layout.
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件 

            int numData = Array.Length;

            for (int i = 0; i < numData; ++i)
            {
                XHArenaShop goods = new XHArenaShop();

                goods.id = int.Parse(Array[i][0]);

                goods.item_Id = int.Parse(Array[i][1]);

                goods.item_type = int.Parse(Array[i][2]);

                goods.item_num = int.Parse(Array[i][3]);

                goods.weight = int.Parse(Array[i][4]);

                goods.cost_item_type = int.Parse(Array[i][5]);

                goods.cost_item_id = int.Parse(Array[i][6]);

                goods.cost_item_num = int.Parse(Array[i][7]);

                XHArenaModelCSV.Instance.SaveShopGoodsData(goods, isArena);
            }


        }, false);

    }

    //读取竞技场的排行榜
    public void ReadArenaSuleRewardCSVData(string filePath)
    {
        // Columns 1 and 2 give start_Id and end_Id, and column 3 holds the reward cell. How the
        // span is used is left to XHArenaModelCSV.
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件 

            int numData = Array.Length;

            for (int i = 0; i < numData; ++i)
            {
                XHArenaPKReward reward = new XHArenaPKReward();

                reward.id = int.Parse(Array[i][0]);

                reward.start_Id = int.Parse(Array[i][1]);

                reward.end_Id= int.Parse(Array[i][2]);

                reward.rewardList = XHPublicFunction.GetGiftReward(Array[i][3]);
               
                XHArenaModelCSV.Instance.SavePKRewardData(reward);
            }


        }, false);

    }
   //星图之书
    public void ReadStarMapCSVData(string filePath)
    {
        // Star map rows hold ten columns: id, star id, name, need level, star level, attribute id,
        // attribute value, cost, upProbability and needProtectionNum. Only the name is kept as
        // text.
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件 

            int numData = Array.Length;

            for (int i = 0; i < numData; ++i)
            {
                XHStarMap starmap = new XHStarMap();

                starmap.id = int.Parse(Array[i][0]);

                starmap.starId = int.Parse(Array[i][1]);

                starmap.starName = Array[i][2];

                starmap.starNeedLv = int.Parse(Array[i][3]);

                starmap.starLv = int.Parse(Array[i][4]);

                starmap.attributeId = int.Parse(Array[i][5]);

                starmap.attributeValue = int.Parse(Array[i][6]);

                starmap.cost = int.Parse(Array[i][7]);

                starmap.upProbability = int.Parse(Array[i][8]);

                starmap.needProtectionNum = int.Parse(Array[i][9]);

                XHHeroXMLDataManage.Instance.SaveStarMap(starmap);
            }


        }, false);

    }
    //读取任务
    public void ReadTakCSVData(string filePath,bool isDay)
    {
        // Task rows hold id, order, preId, name, limitLv, condition, para, reward cell,
        // description, icon and performState in columns 0-10. isDay is passed on to SaveTask, and
        // both values of the flag share this layout.
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件 

            int numData = Array.Length;

            for (int i = 0; i < numData; ++i)
            {
                XHTask task = new XHTask();

                task.id = int.Parse(Array[i][0]);
                task.order = int.Parse(Array[i][1]);
                task.preId = int.Parse(Array[i][2]);
                task.taskName = Array[i][3];
                task.limitLv = int.Parse(Array[i][4]);
                task.condition = int.Parse(Array[i][5]);
                task.para = int.Parse(Array[i][6]);
                task.rewardList = XHPublicFunction.GetGiftReward(Array[i][7]);
                task.desc = Array[i][8]; 
                task.icon = Array[i][9];


               task.performState = int.Parse(Array[i][10]);

                XHHelpModelCSV.Instance.SaveTask(task,isDay);
            }


        }, false);

    }


    //读取圣物掉落表
    public void ReadArtifactFallCSVData(string filePath)
    {
        // Drop rows hold id, boxType, a reward cell, show and type in columns 0-4.
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件 

            int numData = Array.Length;

            for (int i = 0; i < numData; ++i)
            {
                XHArtifactFall fallData = new XHArtifactFall();
                fallData.id = int.Parse(Array[i][0]);
                fallData.boxType = int.Parse(Array[i][1]);
                fallData.rewardList = XHPublicFunction.GetGiftReward(Array[i][2]);
                fallData.show= int.Parse(Array[i][3]);
                fallData.type= int.Parse(Array[i][4]);
                XHHelpModelCSV.Instance.SaveArtifactFall(fallData);
            }
        }, false);

    }
    //圣装品质属性表
    public void ReadArtifactColorCSVData(string filePath)
    {
        // Artifact rows put csvID, hero id and color into weapColor from columns 0, 1 and 3, with
        // the name at column 2 between them.
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件 

            int numData = Array.Length;

            for (int i = 0; i < numData; ++i)
            {
                XHArtifact ariArt = new XHArtifact();
                ariArt.weapColor.csvID = int.Parse(Array[i][0]);
                ariArt.weapColor.heroID = int.Parse(Array[i][1]);
                ariArt.name = Array[i][2];
                ariArt.weapColor.heroColor = int.Parse(Array[i][3]);
                // j takes the values 4, 6, 8 and 10 and reads an id at j and a count at j+1.
                // Columns 4-11 therefore hold four material pairs in order; the third pair, for
                // example, is columns 8 and 9.
                for (int j = 4; j < 12; j += 2) //总共有4道工序
                {
                    XHProp material = new XHProp();
                    material.propId = int.Parse(Array[i][j]);
                    material.count = int.Parse(Array[i][j+1]);
                    ariArt.propList.Add(material);
                }
                ariArt.attribute = Array[i][12];
            
                // Eleven integer base stats are read from columns 13-23, in the same order as
                // columns 9-19 of the hero quality table.
                ariArt.weapColor.heroBasicAttk = int.Parse (Array[i][13]);
                ariArt.weapColor.heroBasicSpeed= int.Parse (Array[i][14]);
                ariArt.weapColor.heroBasicRang= int.Parse (Array[i][15]);
                ariArt.weapColor.heroBasicHP= int.Parse (Array[i][16]);
                ariArt.weapColor.heroBasicDefense= int.Parse (Array[i][17]);
                ariArt.weapColor.heroBasicHit= int.Parse (Array[i][18]);
                ariArt.weapColor.heroBasicEva= int.Parse (Array[i][19]);
                ariArt.weapColor.heroBasicCrit= int.Parse (Array[i][20]);
                ariArt.weapColor.heroBasicToughness= int.Parse (Array[i][21]);
                ariArt.weapColor.heroBasicKill= int.Parse (Array[i][22]);
                ariArt.weapColor.heroBasicGuard= int.Parse (Array[i][23]);

                ariArt.iconId =Array[i][24];
                XHMasterXmlDataManage.Instance.SaveArtifactData(ariArt);
            }
        }, false);
    }
    //圣装升星属性表
    public void ReadArtifactStarCSVData(string filePath)
    {
        // The fields match the hero star table, but there is no stone id column. The count sits at
        // column 3 and the eleven multipliers at 4-14, each one column left of its place in
        // ReadHeroStarCSVData, and heroStoneID is not set.
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件 

            int numData = Array.Length;

            for (int i = 0; i < numData; ++i)
            {
                XHHeroXMLStar ariStar = new XHHeroXMLStar();
                ariStar.csvID = int.Parse(Array[i][0]);
                ariStar.heroID = int.Parse(Array[i][1]);
                ariStar.heroStar = int.Parse(Array[i][2]);

                ariStar.heroStoneNumber = System.Int32.Parse(Array[i][3]);
                ariStar.heroArgAttk = float.Parse(Array[i][4], CultureInfo.InvariantCulture);
                ariStar.heroArgSpeed = float.Parse(Array[i][5], CultureInfo.InvariantCulture);
                ariStar.heroArgRang = float.Parse(Array[i][6], CultureInfo.InvariantCulture);
                ariStar.heroArgHP = float.Parse(Array[i][7], CultureInfo.InvariantCulture);
                ariStar.heroArgDefense = float.Parse(Array[i][8], CultureInfo.InvariantCulture);
                ariStar.heroArgHit = float.Parse(Array[i][9], CultureInfo.InvariantCulture);
                ariStar.heroArgEva = float.Parse(Array[i][10], CultureInfo.InvariantCulture);
                ariStar.heroArgCrit = float.Parse(Array[i][11], CultureInfo.InvariantCulture);
                ariStar.heroArgToughness = float.Parse(Array[i][12], CultureInfo.InvariantCulture);
                ariStar.heroArgKill = float.Parse(Array[i][13], CultureInfo.InvariantCulture);
                ariStar.heroArgGuard = float.Parse(Array[i][14], CultureInfo.InvariantCulture);

                XHMasterXmlDataManage.Instance.SaveArtifactStarData(ariStar);
            }
        }, false);
    }
    //圣装升级
    public void ReadArtifactUpLevelCSVData(string filePath)
    {
        // Each level row has six integer columns: level, upgrade item id, type and count,
        // upProbability and protextItemNum.
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件 

            int numData = Array.Length;

            for (int i = 0; i < numData; ++i)
            {
                XHArtifactLevel artifactLevel = new XHArtifactLevel();

                artifactLevel.level = int.Parse(Array[i][0]);
                artifactLevel.upItemId = int.Parse(Array[i][1]);
                artifactLevel.upItemType = int.Parse(Array[i][2]);
                artifactLevel.upItemNum = int.Parse(Array[i][3]);
                artifactLevel.upProbability = int.Parse(Array[i][4]);
                artifactLevel.protextItemNum = int.Parse(Array[i][5]);

                XHMasterXmlDataManage.Instance.SaveArtifactLevelData(artifactLevel);
            }
        }, false);

    }

    //主公等级限制

    public void ReadMasterLevelLimitCSVData(string filePath)
    {
        // Each row has five integer columns: level, exp, levelMax, levelGivePower and bagNum.
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件 

            int numData = Array.Length;

            for (int i = 0; i < numData; ++i)
            {
                XHMasterLevelLimit levelLimit = new XHMasterLevelLimit();

                levelLimit.level = int.Parse(Array[i][0]);
                levelLimit.exp = int.Parse(Array[i][1]);
                levelLimit.levelMax = int.Parse(Array[i][2]);
                levelLimit.levelGivePower = int.Parse(Array[i][3]);
                levelLimit.bagNum = int.Parse(Array[i][4]);
              
               
                XHMasterXmlDataManage.Instance.SaveMasterLevelLimit(levelLimit);

            }
        }, false);

    }
    //主公翅膀
    public void ReadMasterWingCSVData(string filePath)
    {
        // Wing rows hold id, wingId, name, typeId and color, then maxAttack, maxHp and maxDefense
        // in columns 5-7. The upgrade item id, type and count take 8-10, and the icon takes 11.
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件 
            int numData = Array.Length;

            for (int i = 0; i < numData; ++i)
            {
                XHMasterWingInfo masterWingInfo = new XHMasterWingInfo();
                masterWingInfo.id = int.Parse(Array[i][0]);
                masterWingInfo.wingId = int.Parse(Array[i][1]);
                masterWingInfo.wingName= Array[i][2];
                masterWingInfo.typeId = int.Parse(Array[i][3]);
                masterWingInfo.wingColor= int.Parse(Array[i][4]);

                masterWingInfo.maxAttack = System.Int32.Parse(Array[i][5]);
                masterWingInfo.maxHp = System.Int32.Parse(Array[i][6]);
                masterWingInfo.maxDefense = System.Int32.Parse(Array[i][7]);


                masterWingInfo.upItemId = int.Parse(Array[i][8]);
                masterWingInfo.upItemType = int.Parse(Array[i][9]);
                masterWingInfo.upItemNum = int.Parse(Array[i][10]);
                masterWingInfo.iconId = Array[i][11];

                XHMasterXmlDataManage.Instance.SaveMasterWing(masterWingInfo);


            }
        }, false);

    }
    //主公翅膀炼丹
    public void ReadMasterWingTrainCSVData(string filePath)
    {
        // randomMin and randomMax at columns 4-5 are stored as read; nothing here checks that the
        // minimum is not above the maximum.
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件 

            int numData = Array.Length;

            for (int i = 0; i < numData; ++i)
            {
                XHMasterWingTrain wingTrain = new XHMasterWingTrain();

                wingTrain.id = int.Parse(Array[i][0]);
                wingTrain.costItemId = int.Parse(Array[i][1]);
                wingTrain.costItemTypeId = int.Parse(Array[i][2]);
                wingTrain.costItemNum = int.Parse(Array[i][3]);
                wingTrain.randomMin = int.Parse(Array[i][4]);
                wingTrain.randomMax = int.Parse(Array[i][5]);
                wingTrain.vipLevel = int.Parse(Array[i][6]);

                XHMasterXmlDataManage.Instance.SaveMasterWingTrain(wingTrain);
            }
        }, false);

    }
    //七日和首冲
    public void ReadSevenDayAndFirstPayCSVData(string filePath)
    {
        // Each row is an id and a reward cell that GetGiftReward turns into a list.
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件 

            int numData = Array.Length;

            for (int i = 0; i < numData; ++i)
            {
                XHSevenDayAndFirst day = new XHSevenDayAndFirst();

                day.id = System.Int32.Parse(Array[i][0]);

                day.rewardList = XHPublicFunction.GetGiftReward(Array[i][1]);

                XHTwoHelpModelCSV.Instance.SaveServerDayAndFirst(day);
            }


        }, false);
    }

    //试练之塔 和 新区抢鬼以及PK第一
    public void ReadTrialTowerCSVData(string filePath)
    {
        // Tower rows hold id, boss icon, boss name, boss level, profess, color, bossPower and
        // playNumber in columns 0-7, with the reward cell at 8.
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件 

            int numData = Array.Length;

            for (int i = 0; i < numData; ++i)
            {
                XHTrialTower tower = new XHTrialTower();

                tower.id = int.Parse(Array[i][0]);

                tower.bossIcon= Array[i][1];

                tower.bossName = Array[i][2];

                tower.bossLevel = int.Parse(Array[i][3]); 

                tower.profess= int.Parse(Array[i][4]);

                tower.color = int.Parse(Array[i][5]);

                tower.bossPower = int.Parse(Array[i][6]);

                tower.playNumber = int.Parse(Array[i][7]);

                tower.rewardList = XHPublicFunction.GetGiftReward(Array[i][8]);

                XHTwoHelpModelCSV.Instance.SaveTrialTower(tower);
            }


        }, false);

    }

    /// <summary>
    /// Activity rows start with type, then activity id, action id and condition, with the reward
    /// cell at column 4 and the description at 5.
    /// </summary>
    public void ReadActivityCSVData(string filePath)
    {
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件 

            int numData = Array.Length;

            for (int i = 0; i < numData; ++i)
            {
                XHActivityData data = new XHActivityData();
                data.type = int.Parse(Array[i][0]);

                data.activityId = int.Parse(Array[i][1]);

                data.actionId = int.Parse(Array[i][2]);

                data.condition = int.Parse(Array[i][3]);

                data.rewardList = XHPublicFunction.GetGiftReward(Array[i][4]);

                data.desc = Array[i][5];

                XHTwoHelpModelCSV.Instance.SaveActivity(data);
            }


        }, false);

    }

    /// <summary>
    /// Fills the same XHActivityData type as ReadActivityCSVData but from a different layout:
    /// activity id at 0, level at 1, reward at 2 and description at 3. type, actionId and condition
    /// are left unset.
    /// </summary>
    public void ReadActivityUpgroundCSVData(string filePath)
    {
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件 

            int numData = Array.Length;

            for (int i = 0; i < numData; ++i)
            {
                XHActivityData data = new XHActivityData();

                data.activityId = int.Parse(Array[i][0]);

                data.level = int.Parse(Array[i][1]);

                data.rewardList = XHPublicFunction.GetGiftReward(Array[i][2]);

                data.desc = Array[i][3];

                XHTwoHelpModelCSV.Instance.SaveActivityUpground(data);
            }


        }, false);



    }

    /// <summary>
    /// Fund rows hold fundId, fundName, actionId, type and preid in columns 0-4, with two
    /// description cells at 5 and 6.
    /// </summary>
    public void ReadActivityFundCSVData(string filePath)
    {
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件 

            int numData = Array.Length;

            for (int i = 0; i < numData; ++i)
            {
                XHActivityFund data = new XHActivityFund();

                data.fundId = int.Parse(Array[i][0]);   

                data.fundName = Array[i][1];

                data.actionId = int.Parse(Array[i][2]);

                data.type = int.Parse(Array[i][3]);

                data.preid = int.Parse(Array[i][4]);

                data.descOne = Array[i][5];

                data.descTwo = Array[i][6];

                XHTwoHelpModelCSV.Instance.SaveActivityFundData(data);
            }


        }, false);

    }

    /// <summary>
    /// Each row ties a fund id to getDay, getLevel and getYuanBao in columns 2-4, after its own
    /// csvId, with a description at column 5.
    /// </summary>
    public void ReadActivityFundTypeCSVData(string filePath)
    {
        TFResources.LoadTableData("CSV/" + filePath, delegate(Object json)
        {
            AssetLoadCSV(json as TextAsset); //加载CSV文件 

            int numData = Array.Length;

            for (int i = 0; i < numData; ++i)
            {
                XHActivityFundType data = new XHActivityFundType();

                data.csvId = int.Parse(Array[i][0]);

                data.fundId = int.Parse(Array[i][1]);

                data.getDay = int.Parse(Array[i][2]);

                data.getLevel = int.Parse(Array[i][3]);

                data.getYuanBao = int.Parse(Array[i][4]);

                data.desc = Array[i][5];

                XHTwoHelpModelCSV.Instance.SaveActivityFundType(data);
            }


        }, false);
    }
}
