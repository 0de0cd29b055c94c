/*
 * The five mask types that MaskManager maps to objects; BossStateController cycles through Joy,
 * Love and Anger.
 */
using UnityEngine;

public enum MaskType
{
    Joy,
    Anger,
    Sorrow,
    Love,
    Fear
}
