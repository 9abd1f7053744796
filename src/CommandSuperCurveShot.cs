/*
 * A CommandCurveShot subtype that adds no members of its own.
 */
using UnityEngine;

public class CommandSuperCurveShot : CommandCurveShot {
}
