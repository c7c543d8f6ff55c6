/*
 * Inspector attribute that carries a label width for one field.
 */
using UnityEngine;

public class FPD_WidthAttribute : PropertyAttribute
{
    public float LabelWidth;
    public FPD_WidthAttribute(int labelWidth)
    {
        // The integer argument is widened and stored as a float.
        LabelWidth = labelWidth;
    }
}
