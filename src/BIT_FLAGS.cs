/*
 * Flags on distinct bits (7 and 8), so they can be combined with bitwise OR.
 */
using UnityEngine;

public enum BIT_FLAGS
{
    NEW_SYSTEM = 0x0080,
    SHOOT = 0x0100,
}
