/*
 * A CommandFlickRun subtype that adds no members of its own.
 */
using UnityEngine;

public class CommandSuperFlickRun : CommandFlickRun {
}
