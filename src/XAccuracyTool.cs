/*
 * Turns an accuracy value into a radius for a rectangular target, a circular target and a
 * width-only target. Each returns 0 when accuracy is 0 or less, and at 1 or more takes
 * XShaiZi.Range up to a fraction of the target's half-size.
 */
using UnityEngine;

public class XAccuracyTool 
{
	public static float GetSansheRadius(float targetWidth,float targetHeight,float accuracy)
    {
        if (accuracy <= 0f)
        {
            return 0f;
        }
        float r = 0f;
        float d = Mathf.Sqrt(targetWidth * targetWidth / 16f + targetHeight * targetHeight / 4f);
        float rr = targetWidth / 2;
        // Share of a circle of radius d that the w-by-h target covers; accuracies at or below it
        // use the area formula in the else branch.
        float accuracyOfFull = targetWidth * targetHeight / (Mathf.PI * d * d);
        if (accuracy >= 1f)
        {
            r = XShaiZi.Range(0f, rr * 0.9f);
        }
        else if (accuracy > accuracyOfFull)
        {
            float per = 0.33f * (1 - accuracy) / (1 - accuracyOfFull);
            float rrr = rr + (d - rr) * per;
            float cos = Mathf.Sqrt(rrr * rrr - rr * rr / 4f) / rrr;
            r = 2 * targetWidth * cos / (accuracy * Mathf.PI);
        }
        else
        {
            // Circle area is w*h/accuracy, so target area over circle area equals accuracy: w=2,
            // h=4, accuracy 0.5 gives sqrt(16/π) ≈ 2.26.
            r = Mathf.Sqrt(targetWidth * targetHeight / accuracy / Mathf.PI);
        }
        return r;
    }
    public static float GetSansheRadiusAoe(float targetRadius, float zidanRadius, float accuracy)
    {
        if (accuracy <= 0f)
        {
            return 0f;
        }
        float r = 0f;
        float rr = targetRadius + zidanRadius;
        if (accuracy >= 1f)
        {
            r = XShaiZi.Range(0f, rr * 0.3f);
        }
        else
        {
            r = Mathf.Sqrt(rr * rr / accuracy);
        }
        return r;
    }
    public static float GetSansheRadiusFire(float targetWidth, float zidanWidth, float accuracy)
    {
        if (accuracy <= 0f)
        {
            return 0f;
        }
        float r = 0f;
        float rr = (targetWidth + zidanWidth) / 2;
        if (accuracy >= 1f)
        {
            r = XShaiZi.Range(0f, rr * 0.9f);
        }
        else
        {
            r = rr / accuracy;
        }
        return r;
    }
}
