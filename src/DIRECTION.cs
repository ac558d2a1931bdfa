/// <summary>
/// Four directions; each opposite pair shares a magnitude with opposite signs.
/// </summary>
public enum DIRECTION
{
    Right = -1,
    Left = 1,
    Up = 2,
    Down = -2
}
