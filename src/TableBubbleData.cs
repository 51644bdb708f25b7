/*
 * Loads guide bubble rows from CSV into a shared singleton dictionary keyed by wave id. Each list
 * holds that wave's rows in file order.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuideBubbleData{
	public int waveId;
	public string content;
	public int toward;
}

public class TableBubbleData : Singleton<TableBubbleData>,IData {
	
	public Dictionary<int,List<GuideBubbleData>> dicBubbleData = new Dictionary<int, List<GuideBubbleData>>();
	
	public void ExplainData (string data)
	{
		string[][] texts = Csv.Deserialize (data);
		for (var i = 0; i < texts.Length; i++) 
		{   
			GuideBubbleData temp = new GuideBubbleData();
			temp.waveId = int.Parse(texts[i][0]);
			temp.content = texts[i][1];
			// The cell holds a literal backslash followed by n; this turns it into a real line
			// break.
			temp.content = temp.content.Replace("\\n","\n");
			temp.toward = int.Parse(texts[i][2]);
			
			// The list for a wave is created on its first row, so rows with the same wave id stay
			// grouped even if they are not adjacent in the file.
			if(!dicBubbleData.ContainsKey(temp.waveId))
			{
				dicBubbleData.Add(temp.waveId,new List<GuideBubbleData>());
			}
			dicBubbleData[temp.waveId].Add(temp);
		}
	}
	
	public void ClearData ()
	{
		// Call this before loading again; ExplainData only appends, so reloading without it
		// doubles every wave's entries.
		dicBubbleData.Clear ();
	}
}
