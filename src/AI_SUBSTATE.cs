/*
 * AI pivot sub-states, with explicit values zero through three.
 */
using UnityEngine;

public enum AI_SUBSTATE
{
    NONE = 0,
    PIVOT_INIT = 1,
    PIVOT_CLOCKWISE = 2,
    PIVOT_COUNTER_CLOCKWISE = 3,
}
