/*
 * A CommandChip subtype that adds no members of its own.
 */
using UnityEngine;

public class CommandSuperChip : CommandChip {
}
