/*
 * Recycles scene objects for each configured prefab through static queues that are keyed by the
 * prefab asset. Awake fills each queue with the existing children of a hierarchy object.
 * GetFromPool then takes one from the queue and activates it, or instantiates a new one when the
 * queue is empty or the prefab was never configured. ReturnToPool deactivates an object and queues
 * it again. Prefabs that are not configured are destroyed instead. All state is static, so the
 * manager's Awake must run before the first static call. OnDestroy logs the peak use for each
 * prefab.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPoolManager : MonoBehaviour {

    /// <summary>
    /// Prefab is only the dictionary key. The direct children of InitialPoolInHierarchy are the
    /// instances handed out.
    /// </summary>
    [System.Serializable]
    public struct ObjectPoolConfig {

        public GameObject Prefab;
        public GameObject InitialPoolInHierarchy;

    }

    public bool LogWhenPoolIsEmpty = true;
    public ObjectPoolConfig[] PrefabsToPool;

    // Object pool reference.
    private static Dictionary<GameObject, Queue<GameObject>> objectPools;

    // Initial size of that pool.
    // Used in the report written when the manager is destroyed.
    private static Dictionary<GameObject, int> initialPoolSize;

    // Maximum number of objects ever allocated for each pool.
    private static Dictionary<GameObject, int> maxAllocatedCount;

    // Track LogWhenPoolIsEmpty variable.
    private static bool logWhenPoolIsEmpty;
    
    void Awake () {
        objectPools = new Dictionary<GameObject, Queue<GameObject>>();
        initialPoolSize = new Dictionary<GameObject, int>();
        maxAllocatedCount = new Dictionary<GameObject, int>();

        foreach (ObjectPoolConfig config in PrefabsToPool) {
            // The queue starts sized to the child count. Only direct children are queued, not
            // deeper descendants.
            Queue<GameObject> queue = new Queue<GameObject>(config.InitialPoolInHierarchy.transform.childCount);

            foreach (Transform child in config.InitialPoolInHierarchy.transform) {
                queue.Enqueue(child.gameObject);
            }

            // Dictionary.Add throws if the same Prefab appears twice in PrefabsToPool.
            objectPools.Add(config.Prefab, queue);
            initialPoolSize.Add(config.Prefab, config.InitialPoolInHierarchy.transform.childCount);
            maxAllocatedCount.Add(config.Prefab, 0);
        }
    }

    void Start () {
        // Copied into a static so the static GetFromPool can read it. Until Start runs, the static
        // still holds its earlier value, which is false before any Start has set it.
        logWhenPoolIsEmpty = LogWhenPoolIsEmpty;
    }
    
    void Update () {
		
	}

    void OnDestroy() {
        string message = "Click here to view report from Object Pool Manager.\n\n";

        foreach (ObjectPoolConfig config in PrefabsToPool) {
            // Example line: with 10 children and a peak of 7 taken at once, this reads "max 7/10
            // objects allocated".
            message += config.Prefab.name + ": max " + maxAllocatedCount[config.Prefab] + "/" + initialPoolSize[config.Prefab] + " objects allocated\n";
        }

        Debug.Log(message);
    }

    public static GameObject GetFromPool(GameObject prefab) {
        // A prefab that was never configured is not pooled at all and always gets a fresh
        // instance.
        if (!objectPools.ContainsKey(prefab)) {
            return GameObject.Instantiate(prefab);
        }

        Queue<GameObject> pool = objectPools[prefab];
        GameObject result = null;

        if (pool.Count == 0) { // Pool is empty.
            // Emit warning while pool is empty.
            if (logWhenPoolIsEmpty) {
                Debug.Log("Warning: object pool of " + prefab.name + " is emptied.");
            }

            // The new instance is not counted anywhere. If it is later passed to ReturnToPool, it
            // joins this queue and the pool grows.
            result = GameObject.Instantiate(prefab);
        }
        else { // Pool is not empty.
            result = pool.Dequeue();
            result.SetActive(true);
        }

        // Objects out equals the initial size minus the queued count. For example, initial 10 with
        // 3 queued gives 7. When the queue is empty this gives exactly the initial size, so the
        // report never shows more than N/N. Extra returned instances can push the value below
        // zero.
        int allocatedCount = initialPoolSize[prefab] - pool.Count;
        if (allocatedCount > maxAllocatedCount[prefab]) {
            maxAllocatedCount[prefab] = allocatedCount;
        }

        return result;
    }

    public static void ReturnToPool(GameObject prefab, GameObject o) {
        // Objects of prefabs that are not pooled are destroyed rather than kept.
        if (!objectPools.ContainsKey(prefab)) {
            GameObject.Destroy(o);
            return;
        }
        
        o.SetActive(false);
        objectPools[prefab].Enqueue(o);
    }
}
