/*
 * Reads the zhId string from a login JSON reply, after first resetting it to empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class TcpLoginId : Singleton<TcpLoginId>,IData
{
	public string zhId;

	public void ExplainData( string data )
	{
		ClearData ();
		var loginData = Json.Deserialize(data) as Dictionary<string,object>;
		zhId = System.Convert.ToString(loginData["zhId"]);
	}

	public void ClearData()
	{
		zhId = string.Empty;
	}
}
