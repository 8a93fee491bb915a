/// <summary>
/// Pairs an integer distance with an integer player ID.
/// </summary>
public class ColResult
{
    public int distance;
    public int playerID;
}
