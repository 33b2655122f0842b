using UnityEngine;

public class AspectRatios : MonoBehaviour
{
	// Ratios
	private const float ASPECT_10_BY_16_RATIO = 5f/8f; // 800x1280			1.60f
	private const float ASPECT_2_BY_3_RATIO = 2f/3f; 	// Amazon HD					1.5f
	private const float ASPECT_3_BY_4_RATIO = 0.75f;	// 480x640 (HVGA - VGA)			1.33f
	private const float ASPECT_3_BY_5_RATIO = 3f/5f;	// Droid						1.66f
	private const float ASPECT_4_BY_5_RATIO = 0.8f; 	// iPad							1.25f
	private const float ASPECT_600_BY_1024 = 0.5859375f; // Nexus 7						1.71f
	private const float ASPECT_9_BY_16_RATIO = 0.5625f; // 1080x1920 -> 3:5				1.77f

	/// <summary>
	/// A width/height ratio within ±0.024 of a listed ratio counts as that ratio. For example,
	/// 768/1024 = 0.75 matches 3:4.
	/// </summary>
	private const float RATIO_TOLERANCE = 0.024f; // Tolerance in which we accept  the ratio without giving a warning
	
	// Sorted list of all AspectRatios
	private static readonly float[] RATIOS = new float[]
	{ASPECT_3_BY_4_RATIO,
	ASPECT_4_BY_5_RATIO,ASPECT_9_BY_16_RATIO,ASPECT_10_BY_16_RATIO,
	ASPECT_2_BY_3_RATIO,ASPECT_3_BY_5_RATIO};

	// The aspect of each entry of RATIOS, in the same order
	private static readonly MPTKAspectRatio[] RATIO_ASPECTS = new MPTKAspectRatio[]
	{MPTKAspectRatio.a_3_x_4,
	MPTKAspectRatio.a_4_x_5,MPTKAspectRatio.a_9_x_16,MPTKAspectRatio.a_10_x_16,
	MPTKAspectRatio.a_2_x_3,MPTKAspectRatio.a_3_x_5};

	private static MPTKAspectRatio FindNearestAspectRatio(float calculated_aspect_ratio)
	{
		MPTKAspectRatio aspectRatio = MPTKAspectRatio.AspectOthers;
		float nearest_distance = float.MaxValue;
		for (int i = 0; i < RATIOS.Length; ++i)
		{
			if (Mathf.Abs(calculated_aspect_ratio - RATIOS[i]) < nearest_distance)
			{
				nearest_distance = Mathf.Abs(calculated_aspect_ratio - RATIOS[i]);
				aspectRatio = RATIO_ASPECTS[i];
			}
		}
		return aspectRatio;
	}
	
	/// <summary>
	/// Gets the <see cref="MPTKAspectRatio"/> for the current screen. If screen's aspect rario is not hardcoded below, it will use <see cref="FindNearestAspectRatio"/>
	/// </summary>
	/// <returns>
	/// The approximated aspect ratio.
	/// </returns>
	public static MPTKAspectRatio GetAspectRatio()
	{
		// Ratios are width over height, so portrait screens give values below 1. For example,
		// 1080/1920 = 0.5625.
		float current_width = (float)Screen.width;
		float current_height = (float)Screen.height;
		
		// Actually, this should never happen.
		if(Mathf.Approximately(current_height,0.0f))
		{
			Debug.LogError("current_height is 0.0f :(");
			current_width = 240;
			current_height = 320;
		}
		
		float current_aspect_ratio = current_width/current_height;
		
		// Exact sizes are checked before the tolerance tests, so these screens never fall into a
		// ratio bucket.
		if(current_width == 600 && current_height == 1024)
		{
			return MPTKAspectRatio.a_600_x_1024;
		}
		else if(current_width == 240 && current_height == 320)
		{
			return MPTKAspectRatio.a_240_x_320;
		}
		
		else if(current_width == 800 && current_height == 1232)
		{
			return MPTKAspectRatio.a_800_x_1232;
		}
		else if(current_width == 720 && current_height == 1184)
		{
			return MPTKAspectRatio.a_600_x_1024;
		}
		else if(Mathf.Abs(current_aspect_ratio - ASPECT_3_BY_4_RATIO) < RATIO_TOLERANCE)
		{
			return MPTKAspectRatio.a_3_x_4;
		}
		else if(Mathf.Abs(current_aspect_ratio - ASPECT_4_BY_5_RATIO) < RATIO_TOLERANCE)
		{
			return MPTKAspectRatio.a_4_x_5;
		}
		else if(Mathf.Abs(current_aspect_ratio - ASPECT_9_BY_16_RATIO) < RATIO_TOLERANCE)
		{
			return MPTKAspectRatio.a_9_x_16;
		}
		else if(Mathf.Abs(current_aspect_ratio - ASPECT_10_BY_16_RATIO) < RATIO_TOLERANCE)
		{
			return MPTKAspectRatio.a_10_x_16 ;
		}
		else if(Mathf.Abs(current_aspect_ratio - ASPECT_2_BY_3_RATIO) < RATIO_TOLERANCE)
		{
			return MPTKAspectRatio.a_2_x_3;
		}
		else if(Mathf.Abs(current_aspect_ratio - ASPECT_3_BY_5_RATIO) < RATIO_TOLERANCE)
		{
			return MPTKAspectRatio.a_3_x_5;
		}

		// Was not hard coded, figure out closests AspectRatio.
		return FindNearestAspectRatio(current_aspect_ratio);
	}
}
