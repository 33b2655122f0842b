/// <summary>
/// Each tag except None is a distinct single bit, so tags can be OR-ed into one mask. None is 0.
/// </summary>
public enum LootTag
{
    Bear =      0x00000002,
    Bird =      0x00000010,
    Bunny =     0x00000400,
    Cat =       0x00000008,
    Dog =       0x00000004,
    Fish =      0x00000100,
    Food =      0x00000080,
    Monkey =    0x00000040,
    Mouse =     0x00000200,
    None =      0x00000000,
    Pony =      0x00000020,
    Reptile =   0x00000800,
}
