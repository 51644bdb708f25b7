/*
 * Adds count, move speed, attack area and PK fields to the stat record; one constructor sets only
 * id and area.
 */
using UnityEngine;

public class PKHeroData : TCHeroData
{
    public int heroCount = 1;
    public float moveSpeed = 0.5f;
    public Vector2 attackArea;
    public float pk_speed;
    public float pk_rang;

    public PKHeroData()
    {

    }

    public PKHeroData(int charaId, Vector2 attackArea)
    {
        this.heroId = charaId;
        this.attackArea = attackArea;
    }


}
