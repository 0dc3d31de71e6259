/// <summary>
/// Kinds of items that can be dropped and collected.
/// </summary>
public enum ItemType
{
    PowerUp,
    Bomb,
    Life,
    Medal,
    LargeCoin,
    SmallCoin
}
