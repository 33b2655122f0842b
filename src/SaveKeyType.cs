/// <summary>
/// Key kinds for saved data. Other is the zero default.
/// </summary>
public enum SaveKeyType
{
    Other,
    BitArray,
    Vector3,
    Transform,
    Position,
    Rotation,
    Scale
}
