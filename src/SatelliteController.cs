/*
 * Shows a satellite's mesh only while the player's power level is at least ActiveLevel and the
 * parent state machine reports the player controllable. Bullets are spawned through the parent
 * ScriptHub at the satellite's position plus an offset. MovePosition steps the local position
 * toward the slow or the normal target.
 */
using UnityEngine;

public class SatelliteController : MonoBehaviour
{
    public int ActiveLevel;
    public Vector3 NormalPosition;
    public Vector3 SlowPosition;

    private MeshRenderer meshRenderer;
    private PlayerStateMachine playerStateMachine;
    private ScriptHub hub;

	// Use this for initialization
	void Start ()
    {
        meshRenderer = GetComponentInChildren<MeshRenderer>();
        meshRenderer.enabled = false;
        playerStateMachine = GetComponentInParent<PlayerStateMachine>();
        hub = GetComponentInParent<ScriptHub>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (PlayerDataManager.PlayerPowerLevel >= ActiveLevel && playerStateMachine.IsControllable)
        {
            meshRenderer.enabled = true;
        }
        else
        {
            meshRenderer.enabled = false;
        }
        
	}

    public void ShootingStraight(Vector3 offset, GameObject prefab)
    {
        hub.Spawn(prefab, this.transform.position + offset, Quaternion.identity);
    }

    public void ShootingDiagonally(Vector3 vel, Vector3 offset, GameObject prefab)
    {        
        // The velocity keeps only the x and z of the normalized vector. Example: vel (3, 0, 4)
        // becomes (0.6, 0, 0.8), and the bullet is turned about y by atan(0.6 / 0.8), about 36.9
        // degrees.
        vel.Normalize();
        GameObject bullet = hub.Spawn(prefab, this.transform.position + offset, Quaternion.identity);
        bullet.GetComponent<CustomPhysics>().Velocity = new Vector3(vel.x, 0, vel.z);
        bullet.GetComponent<Transform>().rotation = Quaternion.Euler(0, Mathf.Atan(vel.x / vel.z) * Mathf.Rad2Deg, 0);
        
    }

    public void MovePosition(bool isSlow)
    {
        Vector3 toTarget;
        if (isSlow)
        {
            // Moves 0.05 units per call toward the target, or less so as to stop on it.
            toTarget = SlowPosition - this.transform.localPosition;
        }
        else
        {
            toTarget = NormalPosition - this.transform.localPosition;
        }
        float distance = toTarget.magnitude;
        toTarget.Normalize();
        this.transform.localPosition = this.transform.localPosition + Mathf.Min(0.05f, distance) * toTarget;
    }
}
