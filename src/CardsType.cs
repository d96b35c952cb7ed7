/// <summary>
/// Store card kinds; the names are stored as strings in the store table (CardType).
/// </summary>
public enum CardsType
{
    Accelerate,
    AddMoney,
    AddPosition
}
