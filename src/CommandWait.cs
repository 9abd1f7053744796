/*
 * A Command subtype with no members of its own, so all of its behaviour comes from Command.
 */
using UnityEngine;

public class CommandWait : Command
{
}
