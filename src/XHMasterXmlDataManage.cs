/*
 * Keeps configuration records in memory and answers lookups on them by id, csv id, star, color or
 * level. One shared instance is created on the first read of Instance. Callers fill it through the
 * Save methods, which append without checking for duplicates, and then query it through the Get
 * methods, which scan in order and return the first match or null. Master star and color records
 * are grouped per hero id in dictionaries, and every other record kind is held in a flat list.
 */
using System.Collections.Generic;

public class XHMasterXmlDataManage {
	private List<XHHeroXMLAttribute> masterXmlDataList;
	private Dictionary<int, List<XHHeroXMLColor>> masterXmlColorDict;
	private Dictionary<int, List<XHHeroXMLStar>> masterXmlStarDict;
	private List<XHArtifact> artifactList = new List<XHArtifact> ();
	private List<XHHeroXMLStar> artifactStarList = new List<XHHeroXMLStar>();
	private List<XHArtifactLevel> artifactLevelList = new List<XHArtifactLevel>();

    private List<XHTowerSkill> masterTowerSkillList = new List<XHTowerSkill>();
    private List<XHMasterLevelLimit> masterLevelList = new List<XHMasterLevelLimit>();
    private List<XHMasterWingInfo> masterWingList = new List<XHMasterWingInfo>();
    private List<XHMasterWingTrain> masterWingTrain = new List<XHMasterWingTrain>();

	private static XHMasterXmlDataManage instance;

    /// <summary>
    /// The constructor is private, so Instance is the only way to get an object; the three master
    /// collections are created here and the rest at their declarations.
    /// </summary>
    private XHMasterXmlDataManage()
    {
        masterXmlDataList = new List<XHHeroXMLAttribute>();
        masterXmlColorDict = new Dictionary<int, List<XHHeroXMLColor>>();
        masterXmlStarDict = new Dictionary<int,List<XHHeroXMLStar>>();
    }

	public static XHMasterXmlDataManage Instance {
		get {
			// The instance is built on the first read and reused afterwards, so every caller sees
			// the same stored records.
			if(instance == null) {
				instance = new XHMasterXmlDataManage ();
			}
			return instance;
		}
	}

	public void SaveMasterData(XHHeroXMLAttribute master) {
		masterXmlDataList.Add (master);
	}

	/// <summary>
	/// Returns the live list rather than a copy, so changes the caller makes to it change the
	/// cache.
	/// </summary>
	public List<XHHeroXMLAttribute> GetMasterListData() {
		return masterXmlDataList;
	}

	/// <summary>
	/// Returns Clone() cast with "as", so the caller gets whatever Clone produces, and null if that
	/// is not an XHHeroXMLAttribute or no record has this heroID.
	/// </summary>
	public XHHeroXMLAttribute GetMasterDataById(int id) {
		for(int i = 0,count = masterXmlDataList.Count;i<count;++i) {
			if(masterXmlDataList[i].heroID == id) {
				return masterXmlDataList[i].Clone() as XHHeroXMLAttribute;
			}
		}
		return null;
	}

	public void SaveMasterStarXmlData(XHHeroXMLStar heroXml) {
		// Creates the hero's list on first use. The loop below then adds the record to the one
		// entry whose key matches; dictionary keys are unique, so the record is added once.
		if(!masterXmlStarDict.ContainsKey(heroXml.heroID)){
			List<XHHeroXMLStar> starList = new List<XHHeroXMLStar>();
			masterXmlStarDict.Add(heroXml.heroID,starList);
		}
		foreach(KeyValuePair<int,List<XHHeroXMLStar>> kv in masterXmlStarDict) {
			if(heroXml.heroID == kv.Key) {
				kv.Value.Add(heroXml);
			}
		}
	}

	/// <summary>
	/// Looks in the list for heroId only. The break after that list ends the search, so an unknown
	/// csvId returns null without looking at other heroes.
	/// </summary>
	public XHHeroXMLStar GetMasterStarDataByCsvId(int heroId,int csvId) {
		foreach(KeyValuePair<int,List<XHHeroXMLStar>> kv in masterXmlStarDict) {
			if(kv.Key == heroId) {
				for(int i = 0,j = kv.Value.Count;i < j;++i) {
					if(csvId == kv.Value[i].csvID) {
						return kv.Value[i];
					}
				}
				break;
			}
		}
		return null;
	}

	/// <summary>
	/// Same search as GetMasterStarDataByCsvId but matches heroStar; with several records at one
	/// star, the first one saved is returned.
	/// </summary>
	public XHHeroXMLStar GetMasterStarDataByStar(int heroId,int star) {
		foreach(KeyValuePair<int,List<XHHeroXMLStar>> kv in masterXmlStarDict) {
			if(kv.Key == heroId) {
				for(int i = 0,j = kv.Value.Count;i < j;++i) {
					if(star == kv.Value[i].heroStar) {
						return kv.Value[i];
					}
				}
				break;
			}
		}
		return null;
	}

	public void SaveMasterColorXmlData(XHHeroXMLColor heroXml) {
		if(!masterXmlColorDict.ContainsKey(heroXml.heroID)) {
			List<XHHeroXMLColor> colorList = new List<XHHeroXMLColor>();
			masterXmlColorDict.Add(heroXml.heroID,colorList);
		}
		foreach(KeyValuePair<int,List<XHHeroXMLColor>> kv in masterXmlColorDict) {
			if(heroXml.heroID == kv.Key) {
				kv.Value.Add(heroXml);
				break;	
			}
		}
	}

	/// <summary>
	/// Takes csvID first and heroID second, the reverse order of the other color getter. Any record
	/// returned here is the stored instance itself, so edits to it change the cache.
	/// </summary>
	public XHHeroXMLColor GetMasterColorXmlDataByCsvID(int csvID,int heroID) {
		foreach(KeyValuePair<int,List<XHHeroXMLColor>> kv in masterXmlColorDict) {
			if(heroID == kv.Key) {
				for(int i = 0,j = kv.Value.Count;i < j;++i) {
					if(kv.Value[i].csvID == csvID) {
						return kv.Value[i];
					}
				}
			}
		}
		return null;
	}

	public XHHeroXMLColor GetMasterColorXmlDataByColor(int heroId,int color) {
		foreach(KeyValuePair<int,List<XHHeroXMLColor>> kv in masterXmlColorDict) {
			if(heroId == kv.Key) {
				for(int i = 0,j = kv.Value.Count;i < j;++i) {
					if(kv.Value[i].heroColor == color) {
						return kv.Value[i];
					}
				}
			}
		}
		return null;
	}

	public void SaveArtifactData (XHArtifact artifact)
	{
		artifactList.Add (artifact);
	}

	/// <summary>
	/// Matches on the csv id of the artifact's weapColor record, not on a field of the artifact
	/// itself.
	/// </summary>
	public XHArtifact GetArtifactByCsvID (int csvID)
	{
		for(int i = 0,j = artifactList.Count;i < j;++i) {
			if(artifactList[i].weapColor.csvID == csvID) {
				return artifactList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// weaponId is compared with weapColor.heroID. For example, (color 3, weaponId 7) returns the
	/// first artifact whose weapColor has heroID 7 and heroColor 3.
	/// </summary>
	public  XHArtifact GetArtifactByColorID(int color,int weaponId) {
		for(int i = 0,j = artifactList.Count;i < j;++i) {
			if(artifactList[i].weapColor.heroID == weaponId && artifactList[i].weapColor.heroColor == color) {
				return artifactList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Artifact star records share one flat list for all weapons, and their heroID field holds the
	/// weapon id.
	/// </summary>
	public void SaveArtifactStarData(XHHeroXMLStar artifact) {
		artifactStarList.Add(artifact);
	}

	public XHHeroXMLStar GetArtifactStarByCsvID(int csvID) {
		for(int i = 0,j = artifactStarList.Count;i < j;++i) {
			if(artifactStarList[i].csvID == csvID) {
				return artifactStarList[i].Clone () as XHHeroXMLStar;
			}
		}
		return null;
	}

	/// <summary>
	/// Both fields must match. Like GetArtifactStarByCsvID, it returns Clone() cast with "as", not
	/// the stored record.
	/// </summary>
	public XHHeroXMLStar GetArtifactStarByStar(int star,int weaponId) {
		for(int i = 0,j = artifactStarList.Count;i < j;++i) {
			if(artifactStarList[i].heroID == weaponId && artifactStarList[i].heroStar == star) {
				return artifactStarList[i].Clone() as XHHeroXMLStar;
			}
		}
		return null;
	}

	public void SaveArtifactLevelData(XHArtifactLevel artifact) {
		artifactLevelList.Add(artifact);
	}

	/// <summary>
	/// If two records were saved with the same level, only the earlier one is ever returned.
	/// </summary>
	public XHArtifactLevel GetArtifactLevelByLevel(int lv) {
		for(int i = 0,j = artifactLevelList.Count;i < j;++i) {
			if(artifactLevelList[i].level == lv) {
				return artifactLevelList[i];
			}
		}
		return null;
	}

	public void SaveMasterTowerSkill(XHTowerSkill skill) {
		masterTowerSkillList.Add(skill);
	}

	public XHTowerSkill GetMasterTowerSkillData(int skillId) {
		for(int i = 0,j = masterTowerSkillList.Count;i < j;++i) {
			if(skillId == masterTowerSkillList[i].skillId) {
				return masterTowerSkillList[i];
			}
		}
		return null;
	}

	public void SaveMasterLevelLimit(XHMasterLevelLimit level) {
		masterLevelList.Add(level);
	}

	public XHMasterLevelLimit GetMasterLevelLimitData(int level) {
		for(int i = 0,j = masterLevelList.Count;i < j;++i) {
			if(level == masterLevelList[i].level) {
				return masterLevelList[i];
			}
		}
		return null;
	}

	public void SaveMasterWing(XHMasterWingInfo wing) {
		masterWingList.Add(wing);
	}

	public XHMasterWingInfo GetMasterWingData(int id) {
		for(int i = 0,j = masterWingList.Count;i < j;++i) {
			if(id == masterWingList[i].id) {
				return masterWingList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Looks up a wing by wingId plus wingColor. The overload above looks up by the separate id
	/// field.
	/// </summary>
	public XHMasterWingInfo GetMasterWingData(int wingId,int color) {
		for(int i = 0,j = masterWingList.Count;i < j;++i) {
			if(wingId == masterWingList[i].wingId && color == masterWingList[i].wingColor) {
				return masterWingList[i];
			}
		}
		return null;
	}

	public void SaveMasterWingTrain(XHMasterWingTrain wing) {
		masterWingTrain.Add(wing);
	}

	/// <summary>
	/// A linear scan by id that returns the stored record, or null when the list is empty or has no
	/// match.
	/// </summary>
	public XHMasterWingTrain  GetMasterWingTrainData(int id) {
		for(int i = 0,j = masterWingTrain.Count;i < j;++i) {
			if(id == masterWingTrain[i].id) {
				return masterWingTrain[i];
			}
		}
		return null;
	}
}
