/*
 * Loads guide dialogue rows from CSV into a shared singleton dictionary of per-wave lists, keeping
 * file order within each wave. Rows have six columns: wave id, icon, audio, name, content and
 * toward. Only the first and last are parsed as ints.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuideDialogData{
	public int waveId;
	public  string iconId;
	public  string audioId;
	public  string name;
	public  string content;
	public  int toward;

}

public class TableGuideData : Singleton<TableGuideData>,IData{

	public Dictionary<int,List<GuideDialogData>> dicDialogData = new Dictionary<int, List<GuideDialogData>>();

	public void ExplainData (string data)
	{
		string[][] texts = Csv.Deserialize (data);
		for (var i = 0; i < texts.Length; i++) 
		{   
			GuideDialogData temp = new GuideDialogData();
			temp.waveId = int.Parse(texts[i][0]);
			temp.iconId = texts[i][1];
			temp.audioId = texts[i][2];
			temp.name = texts[i][3];
			// Content is kept exactly as read, with no escape replacement.
			temp.content = texts[i][4];
			temp.toward = int.Parse(texts[i][5]);

			// Rows with a repeated wave id are appended, not replaced, so a wave can hold several
			// dialogue lines.
			if(!dicDialogData.ContainsKey(temp.waveId))
			{
				dicDialogData.Add(temp.waveId,new List<GuideDialogData>());
			}
			dicDialogData[temp.waveId].Add(temp);
		}
	}

	public void ClearData ()
	{
		// ExplainData only adds, so this must run before reloading or every entry appears twice.
		dicDialogData.Clear ();
	}
}
