/// <summary>
/// Stat record type for a master, adding nothing to its base.
/// </summary>
public class PKMasterData : TCHeroData
{
    public PKMasterData()
    {
    }
}
