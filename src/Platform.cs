/*
 * A serializable platform id numbered 1 to 9. No member is 0, so an unset value matches no name.
 */
using System;

[Serializable] public enum Platform {
    iPhone =        1,
    WebPlayer =     2,
    iPad =          3,
    iPhoneRetina =  4,
    Standalone =    5,
    Android =       6,
    FlashPlayer =   7,
    NaCl =          8,
    iPadRetina =    9,
}
