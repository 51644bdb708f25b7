/*
 * Two plain data rows whose list and dictionary are created empty, so neither is null after
 * construction.
 */
using UnityEngine;
using System.Collections.Generic;

//等级表
public class XHMasterWing
{
    public int seqid;
    public int id;
    public int color;
    public List<int> proList = new List<int>();
}

//进阶表
public class XHMasterWingCultivate
{
    public int add;
    public Dictionary<int, int> proAdd =new Dictionary<int, int>();
}
