/*
 * Spins three shield pieces by setting each one's Euler angles to its own fixed t and p values
 * plus a shared z angle that advances 100 degrees per second and wraps past 360.
 */
using UnityEngine;

public class PlayerShield : MonoBehaviour
{

    public GameObject spinner1;
    public GameObject spinner2;
    public GameObject spinner3;

    public float t1;
    public float p1;
    public float t2;
    public float p2;
    public float t3;
    public float p3;

    private float psi;

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        psi += Time.deltaTime * 100;
        if (psi > 360)
        {
            psi -= 360;
        }
        spinner1.transform.eulerAngles = new Vector3(t1, p1, psi);
        spinner2.transform.eulerAngles = new Vector3(t2, p2, psi);
        spinner3.transform.eulerAngles = new Vector3(t3, p3, psi);
	}
}
