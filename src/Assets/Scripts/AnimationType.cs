/// <summary>
/// Defines two cases, BareHands and Rifle, backed by the ints 0 and 1.
/// </summary>
public enum AnimationType
{
    BareHands,
    Rifle
}
