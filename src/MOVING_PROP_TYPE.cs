using UnityEngine;

/// <summary>
/// Kinds of moving props: a standard one plus several specific prop types.
/// </summary>
public enum MOVING_PROP_TYPE
{
    STANDARD,
    CAR,
    TREE,
    CLANKY,
    PLANE747,
}
