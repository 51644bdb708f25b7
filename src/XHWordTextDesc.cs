/*
 * Lazily created singleton holding NGUI color tags, eleven fight-attribute names and lookup
 * helpers. Quality folds a raw quality value into tiers 1 to 5, which the UI fill code uses to
 * pick mark_ and item_ sprites. GetRGB returns the White tag for every tier, so every color-based
 * text here uses White. Other helpers map 1-based attribute indices to names and cost types to
 * sprite names.
 */
using UnityEngine;
using System.Collections.Generic;

public class XHWordTextDesc 
{
	private static XHWordTextDesc instance;
	
	public readonly string DescAttribColor = "[fbe186]";
	
	public readonly string EquipAttribColor = "[fbe186]";
	
	public readonly string White = "[ececfd]";
	
	public readonly string Green = "[42ff42]";
	
	public readonly string Blue = "[334eda]";
	
	public readonly string Purple = "[b71ef0]";
	
	public readonly string Orange = "[f0591e]";

    public readonly string nameRGB = "[FFFCF3]";
    
    public readonly string yellowRGB = "[DFCF94]";

    /// <summary>
    /// Indexed 1-based by the fight helpers below: index 1 is the first entry and 11 the last.
    /// </summary>
    private List<string> fightAttribute = new List<string>
    {
        "攻击", "速度", "范围", "血量", "防御", "命中", "闪避", "暴击", "韧性", "必杀", "守护"
    };

    private XHWordTextDesc()
    { }

    /// <summary>
    /// Created on first access; the private constructor keeps this the only instance.
    /// </summary>
    public static XHWordTextDesc Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new XHWordTextDesc();
            }
            
            return instance;
        }
    }

	/// <summary>
	/// RGB颜色转换
	/// </summary>
    public string GetColorRGB(int color)
	{
		// Takes a raw quality value, folds it into a tier and returns that tier's tag.
		return GetRGB(Quality(color));
	}

	public string GetRGB(int color)
	{
		return White;
	}
	
    public int Quality(int quality)
    {
        // Ranges are 2–3 → 2, 4–6 → 3, 7–10 → 4 and 11 or more → 5; anything below 2, including
        // zero and negatives, is 1. For example, 8 gives tier 4.
        if (quality >= 2 && quality < 4)
        {
            return 2;
        }
        else if (quality >= 4 && quality < 7)
        {
            return 3;
        }
        else if (quality >= 7 && quality < 11)
        {
            return 4;
        }
        else if (quality >= 11)
        {
            return 5;
        }
        else
        {
            return 1;
        }
    }
    
    public string GetColorName(int quality)
    {
        int color = Quality(quality);
        string colorName = string.Empty;
        
        switch(color)
        {
            case 1:
                colorName = "白色";
                break;
            case 2:
                colorName = "绿色";
                break;
            case 3:
                colorName = "蓝色";
                break;
            case 4:
                colorName = "紫色";
                break;
            case 5:
                colorName = "橙色";
                break;
        }
        // The tier name is wrapped in the tier's tag and closed with [-]; a tier outside 1 to 5
        // cannot come from Quality, so colorName is never left empty here.
        return GetRGB(color) + colorName + "[-]";
    }
    
    public string GetFightAttribute(float index)
    {
        for(int i = 0; i < fightAttribute.Count; i++)
        {    
            // The float index matches only whole values from 1 to 11, e.g. 3 gives the third name
            // with EquipAttribColor in front and ": " after it. A fractional or out-of-range index
            // gives an empty string.
            if(index - 1 == i)
            {
                return EquipAttribColor + fightAttribute[i]+": ";
            }
        }
        
        return string.Empty;
    }
    
    public string GetFightDesc(int index)
    {
        for (int i = 0; i < fightAttribute.Count; i++)
        {
            if (index - 1 == i)
            {
                // Same 1-based lookup as above, with the color tag but no colon.
                return EquipAttribColor + fightAttribute[i] + string.Empty;
            }
        }

        return string.Empty;
    }
    
    public string GetFightWold(int index)
    {
        for (int i = 0; i < fightAttribute.Count; i++)
        {
            if (index - 1 == i)
            {
                // Returns the bare name with no color tag.
                return fightAttribute[i];
            }
        }

        return string.Empty;
    }
    
    public string GetDescRGB(int index, string str)
    {
        // Expects a raw quality value, whereas GetDescRGBByQuality below expects a tier that is
        // already folded.
        return GetColorRGB(index) + str;
    }
    
    public string GetDescRGBByQuality(int index, string str)
    {
        return GetRGB(index) + str;
    }
    
    public string GetNameRGB(int index, string str, int typeId)
    {
        // For example, index 3 and str X give [FFFCF3]X+3.
        return nameRGB + str + "+" + index;
    }
    
    public string GetCostName(int typeId)
    {
        string str = string.Empty;
        // Only cost types 1, 2, 3 and 7 have sprite names; any other value returns an empty
        // string.
        switch(typeId)
        {
        case 1:
            str = "tongqian";
            break;
        case 2:
            str = "yuanbao";
            break;
        case 3:
            str = "xuanzhan";
            break;
        case 7:
            str = "mabi";
            break;
        }
        return str;
    }
}
