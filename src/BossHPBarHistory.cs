/*
 * Rewind snapshot for the boss HP bar, holding only whether its border object is active.
 */
using UnityEngine;

public class BossHPBarHistory : BaseHistoryEntry {
	public bool enabled;
}
