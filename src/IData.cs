using UnityEngine;

/// <summary>
/// Pairs parsing from a string with a reset, so an instance can be reloaded.
/// </summary>
public interface IData
{

    /// <summary>
    /// 解析数据
    /// </summary>
    void ExplainData(string data);


    /// <summary>
    /// 清空数据
    /// </summary>
    void ClearData();
}
