/// <summary>
/// Most values join the width and height digits, so a_9_x_16 is 916. AspectOthers is 0.
/// </summary>
public enum MPTKAspectRatio
{
	a_10_x_16 		= 1016,
	a_2_x_3 		= 23,
	a_240_x_320 	= 240320,
	a_3_x_4 		= 34,
	a_3_x_5 		= 480800,
	a_4_x_5			= 45,
	a_600_x_1004 	= 6001004,
	a_600_x_1024 	= 6001024,
	a_720_x_1184 	= 7201184,
	a_800_x_1232 	= 8001232,
	a_9_x_16 		= 916,
	AspectOthers 	= 0,
}
