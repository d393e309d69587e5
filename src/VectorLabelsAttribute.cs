/*
 * Unity property attribute that stores the label strings passed to it.
 */
using UnityEngine;

public class VectorLabelsAttribute : PropertyAttribute
{
    public readonly string[] Labels;
    public VectorLabelsAttribute(params string[] labels)
    {
        Labels = labels;
    }
}
