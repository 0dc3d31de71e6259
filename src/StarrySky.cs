/*
 * Builds, once at start, a point mesh of stars spread evenly over a sphere of radius 500, each
 * with a random palette color and random alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarrySky : MonoBehaviour {

    private Mesh mesh;
    private float r = 500.0f;
    public int numStars;
    public Color[] starColors;

    // Use this for initialization
    void Start()
    {
        mesh = new Mesh();
        GetComponent<MeshFilter>().mesh = mesh;

        Vector3[] vertices = new Vector3[numStars];
        int[] indecies = new int[numStars];
        Color[] colors = new Color[numStars];

        for (int i = 0; i < vertices.Length; i++) {
            float theta = Random.Range(-Mathf.PI, Mathf.PI);
            // For uniform u, cos(phi) = 1 - 2u is uniform over -1 to 1, which spreads points
            // evenly over the sphere; u = 0.5 gives phi = PI/2, the equator.
            float phi = 2 * Mathf.Asin(Mathf.Sqrt(Random.Range(0f, 1f)));

            vertices[i] = new Vector3(r * Mathf.Cos(theta) * Mathf.Sin(phi), r * Mathf.Cos(phi), r * Mathf.Sin(theta) * Mathf.Sin(phi));
            indecies[i] = i;
            colors[i] = starColors[Random.Range(0, starColors.Length)];
            // Random alpha gives each star its own brightness.
            colors[i].a = Random.Range(0f, 1f);
        }

        mesh.vertices = vertices;
        mesh.colors = colors;
        // Points topology draws each vertex as a single point, so each index lists one vertex.
        mesh.SetIndices(indecies, MeshTopology.Points, 0);
    }

    // Update is called once per frame
    void Update () {
	
	}

}
