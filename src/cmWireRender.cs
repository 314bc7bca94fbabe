/*
 * Draws the attached mesh as a wireframe: Start re-indexes its triangles as line segments, and
 * Update reapplies the inspector color to the renderer's material every frame.
 */
using UnityEngine;

public class cmWireRender : MonoBehaviour
{
    MeshFilter meshFilter;
    Vector3[] vertices;
    int[] triangles;
    MeshRenderer mr;
    public Color color = new Color(1.0f, 1.0f, 1.0f);

    // Use this for initialization
    void Start()
    {
        meshFilter = gameObject.GetComponent<MeshFilter>();
        if (meshFilter.mesh == null)
        {
            return;
        }
        triangles = meshFilter.mesh.triangles;
        meshFilter.mesh.SetIndices(MakeIndices(), MeshTopology.Lines, 0);
        mr = gameObject.GetComponent<MeshRenderer>();
        mr.material.color = color;
    }

    /// <summary>
    /// Each triangle a,b,c becomes the three edges a-b, b-c and c-a, so six indices replace three.
    /// Example: two triangles (6 indices) yield 12 line indices. An edge shared by two triangles is
    /// written once for each triangle.
    /// </summary>
    int[] MakeIndices()
    {
        int[] lineIndices = new int[2 * triangles.Length];
        int i = 0;

        for (int j = 0; j < triangles.Length; j += 3)
        {
            lineIndices[i++] = triangles[j];
            lineIndices[i++] = triangles[j + 1];
            lineIndices[i++] = triangles[j + 1];
            lineIndices[i++] = triangles[j + 2];
            lineIndices[i++] = triangles[j + 2];
            lineIndices[i++] = triangles[j + 0];
        }

        return lineIndices;
    }

    // Update is called once per frame
    void Update()
    {
        mr.material.color = color;
    }
}
