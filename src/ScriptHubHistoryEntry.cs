/*
 * Rewind history entry recording only whether the object was active.
 */
using UnityEngine;

public class ScriptHubHistoryEntry : BaseHistoryEntry
{
    public bool isActive;
}
