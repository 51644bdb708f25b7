/*
 * Reads a flat JSON object into four TrialState entries from keys kq1–kq4 and cs1–cs4, clearing
 * the list first.
 */
using System.Collections.Generic;

public class TcpTrialHeroState : Singleton<TcpTrialHeroState>, IData
{
    public List<TrialState> lsTrialState = new List<TrialState>();

    public void ExplainData(string data)
    {
        ClearData();
        Dictionary<string, object> dic = Json.Deserialize(data) as Dictionary<string, object>;
        // i runs from 0 to 3 while the key suffix j runs from 1 to 4, so list index 0 holds kq1
        // and cs1.
        for (int i = 0; i < 4; i++)
        {
            int j = i + 1;
            TrialState state;
            state = new TrialState();
            state.kq = System.Convert.ToInt32(dic["kq" + j]);
            state.cs = System.Convert.ToInt32(dic["cs" + j]);
            lsTrialState.Add(state);
        }
    }

    public void ClearData()
    {
        lsTrialState.Clear();
    }

    public struct TrialState
    {
        public int kq;
        public int cs;
    }
}
