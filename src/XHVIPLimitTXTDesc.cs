/*
 * Static map from VIP level to that level's privilege description lines.
 */
using System.Collections.Generic;

public class XHVIPLimitTXTDesc
{
    /// <summary>
    /// VIP权限描述和权限等级一一匹配
    /// </summary>
    public static Dictionary<int, List<string>> limitDesc = new Dictionary<int, List<string>>();
}
