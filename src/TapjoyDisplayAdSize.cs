/// <summary>
/// The Description attribute holds each size as a width-by-height string, readable through
/// System.ComponentModel.
/// </summary>
public enum TapjoyDisplayAdSize
{
    /// <summary>
    /// 320x50 pixels. This size is between iPhone and iPad's requirement.
    /// Good if you have only one banner on both iPhone and iPad. 
    /// </summary>
    [System.ComponentModel.Description("320x50")]
    SIZE_320X50 = 0,

    /// <summary>
    /// 640x100 pixels.
    /// </summary>
    [System.ComponentModel.Description("640x100")]
    SIZE_640X100 = 1,

    /// <summary>
    /// 768x90 pixels.
    /// </summary>
    [System.ComponentModel.Description("768x90")]
    SIZE_768X90 = 2
};
