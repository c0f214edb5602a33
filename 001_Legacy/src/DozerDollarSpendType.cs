/// <summary>
/// What Dozer Dollars were spent on, as DozerDollarManager records a spending; nothing in the game
/// spends through it yet, so it names no kind.
/// </summary>
public enum DozerDollarSpendType
{
}
