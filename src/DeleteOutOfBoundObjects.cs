using UnityEngine;

/// <summary>
/// Deletes objects that go out of the bounds.
/// </summary>
public class DeleteOutOfBoundObjects : MonoBehaviour {
    void OnTriggerExit(Collider other) {
        // Every object that leaves the bounds must have a ScriptHub; a collider without one would
        // throw here.
        other.gameObject.GetComponent<ScriptHub>().DeactivateSelf();
    }
}
