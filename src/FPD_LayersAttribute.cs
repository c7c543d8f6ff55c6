/*
 * Marker inspector attribute with no data; only its type matters.
 */
using UnityEngine;

public class FPD_LayersAttribute : PropertyAttribute
{
    public FPD_LayersAttribute() { }
}
