/// <summary>
/// Selects serialized transform parts; 3 covers position and rotation, 4 everything.
/// </summary>
public enum OnSerializeTransform
{
    OnlyPosition = 0,
    OnlyRotation = 1,
    OnlyScale = 2,
    PositionAndRotation = 3,
    All = 4,
}
