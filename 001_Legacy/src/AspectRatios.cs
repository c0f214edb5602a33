/*
 * Compares the screen's long side over its short side, so orientation does not matter, with each
 * tuned value and returns the paired entry. RATIOS and VALUES match by index.
 */
using System;
using UnityEngine;

/// <summary>
/// Finds the tuned screen shape closest to the device's screen.
/// </summary>
public static class AspectRatios
{
    private static readonly MPTKAspectRatio[] RATIOS = { MPTKAspectRatio.a4_3, MPTKAspectRatio.a3_2, MPTKAspectRatio.a16_10, MPTKAspectRatio.a5_3, MPTKAspectRatio.a16_9, MPTKAspectRatio.a18_9, MPTKAspectRatio.a19_5_9 };
    private static readonly float[] VALUES = { 4f / 3f, 3f / 2f, 16f / 10f, 5f / 3f, 16f / 9f, 18f / 9f, 19.5f / 9f };

    public static MPTKAspectRatio GetAspectRatio()
    {
        return GetAspectRatio(Screen.width, Screen.height);
    }

    public static MPTKAspectRatio GetAspectRatio(int width, int height)
    {
        // A zero or negative size gives no usable ratio, so FULL_FIT is returned.
        if (width <= 0 || height <= 0)
        {
            return MPTKAspectRatio.FULL_FIT;
        }
        float ratio = Math.Max(width, height) / (float)Math.Min(width, height);
        int closest = 0;
        for (int i = 1; i < VALUES.Length; i++)
        {
            // Strict less-than keeps the earlier entry on a tie. For example, 1080x2340 gives
            // 2.1667, which is 19.5/9 and returns a19_5_9.
            if (Math.Abs(VALUES[i] - ratio) < Math.Abs(VALUES[closest] - ratio))
            {
                closest = i;
            }
        }
        return RATIOS[closest];
    }
}
