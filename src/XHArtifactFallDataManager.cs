/*
 * Singleton holding two public int lists, fallDataList and propDataList, which callers fill and
 * read directly; the instance is created eagerly.
 */
using UnityEngine;
using System.Collections.Generic;

public class XHArtifactFallDataManager  {
	private static XHArtifactFallDataManager instance = new XHArtifactFallDataManager ();
	
	public List<int> fallDataList = new List<int>();
	
	public List<int> propDataList = new List<int>();
	
	
	public static XHArtifactFallDataManager Instance{
		get{
			if(instance == null)
			{
				instance = new XHArtifactFallDataManager();
			}
			return	instance;
		}
	}
}
