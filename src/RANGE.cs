/// <summary>
/// Four distance bands, ordered from attack range out to far range.
/// </summary>
public enum RANGE { ATTACKRANGE, CLOSERANGE, MIDRANGE, FARRANGE }
