/// <summary>
/// Values group by body part: mouth at 1–2 with talk shapes at 600–604, eyes at 100–102, winks at
/// 500–502, arms at 200, legs at 300 and tail at 400.
/// </summary>
public enum SpriteSwapType
{
    Invalid = 0,
    MouthOpen = 1,
    MouthClose = 2,
    EyesOpen = 100,
    EyesPartial = 101,
    EyesClosed = 102,
    EyeWinkOpen = 500,
    EyeWinkPartial = 501,
    EyeWinkClosed = 502,
    Arms = 200,
    Tail = 400,
    Legs = 300,
    MouthTalkAH = 600,
    MouthTalkEEE = 601,
    MouthTalkFFF = 602,
    MouthTalkOH = 603,
    MouthTalkUH = 604,
}
