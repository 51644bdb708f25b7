/*
 * Loads two parallel name lists from CSV, column 0 into lsName1 and column 1 into lsNmae2, so
 * index i in both lists comes from row i.
 */
using UnityEngine;
using System.Collections.Generic;

public class TableRoleName : IData
{
	public List<string> lsName1 = new List<string>();
	public List<string> lsNmae2 = new List<string>();
	public void ExplainData( string data )
	{ 
		ClearData ();
		string[][] csv = Csv.Deserialize(data);
		for (int i = 0, max = csv.Length; i < max; i++) 
		{
			string name1 = csv[i][0];
			string name2 = csv[i][1];
			lsName1.Add (name1);
			lsNmae2.Add (name2);
		}
	}
	
	public void ClearData()
	{
		lsName1.Clear();
		lsNmae2.Clear ();
	}

}
