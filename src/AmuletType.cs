/// <summary>
/// The amulet of each level, by level number: the medal of level n is amulet n.
/// </summary>
public enum AmuletType
{
    EARTH = 0,
    AIR = 1,
    WATER = 2,
    FIRE = 3,
    AETHER = 4
}
