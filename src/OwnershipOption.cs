/// <summary>
/// Ownership modes Fixed, Takeover and Request; Fixed is zero, the default.
/// </summary>
public enum OwnershipOption
{
    Fixed = 0,
    Takeover = 1,
    Request = 2,
}
