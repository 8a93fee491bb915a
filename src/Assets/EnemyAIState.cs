/// <summary>
/// Four enemy AI states, numbered 0 to 3 in declaration order.
/// </summary>
public enum EnemyAIState
{
    ArkadanTakipEdiyor,
    ArkadanTakipEdiliyor,
    KafaKafayaGeliyor,
    DikAciIleGeliyor
}
