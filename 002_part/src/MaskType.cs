/*
 * Declares an enum of five named mask kinds, numbered 0 through 4.
 */
using UnityEngine;

public enum MaskType { Joy, Anger, Sorrow, Love, Fear }
