using UnityEngine;
using UnityEngine.UI;

public class StarryGalaxy : MonoBehaviour {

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
            // The Cauchy-like tan spread clusters stars around PI/2 with sparse outliers, forming
            // a band.
            float theta = Mathf.Tan(Mathf.PI * (Random.Range(0f, 1f) - 0.5f)) * 0.1f + Mathf.PI / 2;
            // v stays near 0.5, so phi stays near PI/2 and the stars hug the equator; the rare v
            // outside 0..1 is clamped to a pole, as Acos takes only -1..1.
            float v = Mathf.Tan(Mathf.PI * (Random.Range(0f, 1f) - 0.5f)) * 0.007f + 0.5f;
            float phi = Mathf.Acos(Mathf.Clamp(2 * v - 1, -1f, 1f));

            vertices[i] = new Vector3(r * Mathf.Cos(theta) * Mathf.Sin(phi), r * Mathf.Cos(phi), r * Mathf.Sin(theta) * Mathf.Sin(phi));
            indecies[i] = i;
            colors[i] = starColors[Random.Range(0, starColors.Length)];
            // Alpha is random in [0,1], so star brightness varies.
            colors[i].a = Random.Range(0f, 1f);
        }

        mesh.vertices = vertices;
        mesh.colors = colors;
        // Point topology draws one point per vertex, and the indices are simply 0..n-1.
        mesh.SetIndices(indecies, MeshTopology.Points, 0);
    }

	// Update is called once per frame
	void Update () {
	
	}

}
