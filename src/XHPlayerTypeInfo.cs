/// <summary>
/// Enum of eight player info fields, implicitly numbered from LEVEL at zero to HEAD at seven.
/// </summary>
public enum XHPlayerTypeInfo
{
    LEVEL,
    NAME,
    VIP,
    SILVER,
    WING,
    POWER,
    EXP,
    HEAD
}
