/*
 * Builds the level's bamboo scenery once and then sets the whole terrain drifting. Start places
 * 200 bamboo children in two rows along z, each with random jitter in position and scale drawn
 * from the hub's local random sequence. On the first frame, Update sets a constant velocity along
 * the object's pitched forward axis.
 */
using UnityEngine;

public class Level1Terrain : MonoBehaviour
{
    public GameObject BambooPrefab;

    private ScriptHub hub;

    void Start ()
    {
        hub = GetComponent<ScriptHub>();

        var position = Vector3.zero;
        var scale = Vector3.zero;
        // 100 rows 10 units apart run from z of about -500 to 490, with one stalk near x 485 and
        // one near x 515 in each row.
        for (int i = 0; i < 100; ++i)
        {
            var bamboo = Instantiate(BambooPrefab);
            bamboo.transform.SetParent(transform);
            // Each call consumes the hub's random sequence, so changing the number or order of
            // draws shifts every later placement.
            position.Set(485f + (hub.NextLocalRandomFloat - 0.5f) * 8f, -10f + (hub.NextLocalRandomFloat - 0.5f) * 2f, -500f + 10f * i + (hub.NextLocalRandomFloat - 0.5f) * 2f);
            bamboo.transform.localPosition = position;
            bamboo.transform.localRotation = Quaternion.identity;
            float s = (hub.NextLocalRandomFloat - 0.5f) * 0.1f + 2f;
            scale.Set(s, s, s);
            bamboo.transform.localScale = scale;

            bamboo = Instantiate(BambooPrefab);
            bamboo.transform.SetParent(transform);
            position.Set(515f + (hub.NextLocalRandomFloat - 0.5f) * 8f, -10f + (hub.NextLocalRandomFloat - 0.5f) * 2f, -500f + 10f * i + (hub.NextLocalRandomFloat - 0.5f) * 2f);
            bamboo.transform.localPosition = position;
            bamboo.transform.localRotation = Quaternion.identity;
            s = (hub.NextLocalRandomFloat - 0.5f) * 0.1f + 2f;
            scale.Set(s, s, s);
            bamboo.transform.localScale = scale;
        }
    }

    void Update ()
    {
        if (hub.FrameNumber == 0)
        {
            var r = transform.rotation.eulerAngles;
            // Velocity follows the x rotation: at 0° it is (0, 0, -0.04), and at 90° it is (0,
            // 0.04, about 0).
            float speed = 0.04f;
            GetComponent<CustomPhysics>().Velocity.Set(
                0f,
                speed * Mathf.Sin(Mathf.Deg2Rad * r.x),
                -speed * Mathf.Cos(Mathf.Deg2Rad * r.x));
        }
    }
}
