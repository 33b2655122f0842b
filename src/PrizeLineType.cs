/// <summary>
/// Eleven lines, LineA to LineK, valued 100 to 1100 in steps of 100. Invalid is 0.
/// </summary>
public enum PrizeLineType
{
    Invalid = 0,
    LineA   = 100,
    LineB   = 200,
    LineC   = 300,
    LineD   = 400,
    LineE   = 500,
    LineF   = 600,
    LineG   = 700,
    LineH   = 800,
    LineI   = 900,
    LineJ   = 1000,
    LineK   = 1100,
}
