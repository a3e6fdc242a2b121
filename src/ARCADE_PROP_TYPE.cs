/*
 * Kinds of arcade props, from point awards to unbreakable and feature pieces.
 */
using UnityEngine;

public enum ARCADE_PROP_TYPE
{
    POINT100,
    POINT500,
    EXPLODE,
    SHATTERBLOCKER,
    UNBREAKABLE,
    FEATURE,
}
