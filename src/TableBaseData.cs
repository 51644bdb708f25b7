/*
 * Reads a CSV table into one set of integer and float fields, using columns 0 to 13 in declaration
 * order. Each row overwrites the previous row's values, so only the last row remains. An empty
 * table leaves the fields unchanged.
 */
using UnityEngine;

public class TableBaseData : IData {
	public int C;
	public int D;
	public int E;
	public int F;
	public int G;
	public int H;
	public int I;
	public int J;
	public int K;
	public int L;
	public int speed_para;
	public int rang_para;
	public float speed_xi;
	public float range_xi;

	public TableBaseData()
	{
	}

	public void ExplainData (string data)
	{
		// Every row needs at least 14 cells; a shorter row throws, and so does any cell that fails
		// to parse.
		string[][] texts = Csv.Deserialize (data);
		for (var i = 0; i < texts.Length; i++) 
		{      
			C = int.Parse(texts[i][0]);
			D = int.Parse(texts[i][1]);
			E = int.Parse(texts[i][2]);
			F = int.Parse(texts[i][3]);
			G = int.Parse(texts[i][4]);
			H = int.Parse(texts[i][5]);
			I = int.Parse(texts[i][6]);
			J = int.Parse(texts[i][7]);
			K = int.Parse(texts[i][8]);
			L = int.Parse(texts[i][9]);
			speed_para = int.Parse(texts[i][10]);
			rang_para =int.Parse(texts[i][11]);
			speed_xi = float.Parse(texts[i][12]);
			range_xi = float.Parse(texts[i][13]);
		}
	}

	/// <summary>
	/// Nothing is reset here; the fields keep whatever the last ExplainData call wrote.
	/// </summary>
	public void ClearData ()
	{
	}
}
