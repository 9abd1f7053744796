/*
 * Overrides Awake with an empty body, so the base class Awake never runs.
 */
using UnityEngine;

public class China360ProductLoader : ProductLoader
{
    protected override void Awake()
    {
    }
}
