/*
 * Base classes for rewindable components: each keeps a fixed-size stack of history entries sized
 * by ScriptHub.RewindLength, pushed by WriteHistory and popped by RestoreHistory. The non-generic
 * base lets callers call these three methods without knowing the entry type.
 */
using UnityEngine;

public abstract class UngenericRewindableMonoBehavior : MonoBehaviour
{
    public abstract void WriteHistory();
    public abstract bool RestoreHistory();
    public abstract void ClearHistory();
}

public abstract class RewindableMonoBehavior<T> : UngenericRewindableMonoBehavior where T : class, new()
{
    protected FixedSizeStack<T> historyStack = new FixedSizeStack<T>(ScriptHub.RewindLength);
    protected abstract void ForwardOnlyUpdate();
    protected abstract void TwoWayUpdate();
    protected abstract void WriteStateToEntry(T entry);
    protected abstract void RestoreStateFromEntry(T entry);

    protected virtual void Update()
    {
        // When paused nothing runs; while rewinding only TwoWayUpdate runs; otherwise
        // ForwardOnlyUpdate runs first, then TwoWayUpdate.
        if (ScriptHub.GameIsPaused)
        {
            return;
        }
        if (!ScriptHub.GameIsRewinding)
        {
            ForwardOnlyUpdate();
        }
        TwoWayUpdate();
    }


    public override void WriteHistory()
    {
        var newEntry = historyStack.PushNewElementAndGetReference();
        WriteStateToEntry(newEntry);
    }

    public override bool RestoreHistory()
    {
        var entry = historyStack.Pop();
        // A null entry leaves the state untouched and reports false.
        if (entry == null)
        {
            return false;
        }
        RestoreStateFromEntry(entry);
        return true;
    }

    public override void ClearHistory()
    {
        historyStack.Clear();
    }
}
