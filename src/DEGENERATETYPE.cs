/// <summary>
/// Two choices: degrade on each use or on each hit.
/// </summary>
public enum DEGENERATETYPE
{
    DEGENERATEONUSE = 0,
    DEGENERATEONHIT = 1
}
