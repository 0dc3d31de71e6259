/// <summary>
/// Empty base of the per-frame snapshots that the rewindable components keep.
/// </summary>
public class BaseHistoryEntry
{
}
