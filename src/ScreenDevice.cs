using UnityEngine;

/// <summary>
/// The screen's size and its aspect, as the nearest of the four aspects the layouts know.
/// </summary>
public static class ScreenDevice
{
	public enum RatioTypes
	{
		r4x3,
		r3x2,
		r16x9,
		r16x10,
	}

	private static readonly Vector2[] ratios = { new Vector2(4, 3), new Vector2(3, 2), new Vector2(16, 9), new Vector2(16, 10) };

	public static RatioTypes RatioType
	{
		get
		{
			float aspect = (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height);
			RatioTypes nearest = RatioTypes.r4x3;
			for (int i = 1; i < ratios.Length; ++i)
			{
				if (Mathf.Abs(ratios[i].x / ratios[i].y - aspect) < Mathf.Abs(ratios[(int)nearest].x / ratios[(int)nearest].y - aspect))
				{
					nearest = (RatioTypes)i;
				}
			}
			return nearest;
		}
	}

	/// <summary>
	/// Width by height parts of the aspect, e.g. (16, 9); turned round on a portrait screen.
	/// </summary>
	public static Vector2 Ratio
	{
		get
		{
			Vector2 ratio = ratios[(int)RatioType];
			return Screen.width >= Screen.height ? ratio : new Vector2(ratio.y, ratio.x);
		}
	}

	public static Vector2 GetScreenSize()
	{
		return new Vector2(Screen.width, Screen.height);
	}

	public static Texture2D CaptureScreenShot()
	{
		Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		texture.Apply();
		return texture;
	}
}
