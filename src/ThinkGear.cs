/*
 * Declares an empty class, ThinkGear, with no members.
 */
using UnityEngine;

public class ThinkGear
{
}
