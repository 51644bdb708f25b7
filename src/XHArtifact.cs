/*
 * Plain data holders for an artifact: name, attribute text, icon id, colour, and a list of
 * property id and count pairs.
 */
using System.Collections.Generic;

/// <summary>
/// 神器属性
/// </summary>
public class XHProp
{
	public int propId;
	public int count;
}

/// <summary>
/// 神器
/// </summary>
public class XHArtifact
{
	public string name;
	public string attribute;
	public string iconId;
	public XHHeroXMLColor weapColor = new XHHeroXMLColor();
	public List<XHProp> propList = new List<XHProp>();
}
