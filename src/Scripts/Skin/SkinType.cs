/// <summary>
/// Tells the two skin lists apart; its int value is the saved type index.
/// </summary>
public enum SkinType
{
    primitive,
    veteran
}
