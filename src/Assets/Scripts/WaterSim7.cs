/*
 * Shapes a flat water plane mesh to the terrain beneath it using a flood fill. buildGrid lays a
 * square grid of cells over the mesh's vertices and links each cell to its neighbours. buildCache
 * raycasts once to record the terrain height under every vertex. beginCheck then spreads from the
 * cell under rootWaterPoint to every connected cell with a corner at or below the object's world
 * height, and rebuilds the triangles from the filled cells. Start runs these in order; Update
 * repeats only the fill and rebuild, so the cached heights stay those sampled at start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaterSim7 : MonoBehaviour
{
    public int resolution = 10;
    public Transform rootWaterPoint;
    public float updateRate = 5.0f;

    private Queue<WaterGridElement> checkQueue = new Queue<WaterGridElement>();

    private const float PLANE_MESH_SCALE = 5.0f;
    private Mesh mesh;
    private LayerMask waterMask;

    private WaterGridElement[][] grid;

    private Vector3[] vertices;
    private float[] terrainHeights;
    private List<int> tris = new List<int>();

    private const float CACHE_RAYCAST_RAISE_AMT = 10.0f;
    private const float CACHE_RAYCAST_DISTANCE = 30.0f;

    /// <summary>
    /// One square cell: four indices into the vertex array, plus links to the adjacent cells, which
    /// are null at the grid edge. discovered marks a cell already visited by the current fill, and
    /// filled marks one that gets water.
    /// </summary>
    public class WaterGridElement
    {
        public bool filled;
        public bool discovered;

        public int vBottomLeft;
        public int vBottomRight;

        public int vTopLeft;
        public int vTopRight;

        public WaterGridElement gTop;
        public WaterGridElement gBottom;
        public WaterGridElement gLeft;
        public WaterGridElement gRight;

        public static float size;

        public WaterGridElement()
        {
            filled = discovered = false;

            vBottomLeft = vBottomRight = vTopLeft = vTopRight = 0;
            gRight = gTop = gBottom = gLeft = null;
        }
    };

    private WaterGridElement currentElement;

    private void buildGrid()
    {
        // Cells span the local range -5 to 5 on x and z. With resolution 10, size is 1 and there
        // are 11 by 11 = 121 vertices, all at local y 0.
        WaterGridElement.size = 2 * PLANE_MESH_SCALE / resolution;
        vertices = new Vector3[(resolution + 1) * (resolution + 1)];

        for(int y = 0; y <= resolution; y++)
        {
            for(int x = 0; x <= resolution; x++)
            {
                vertices[y * (resolution + 1) + x].x = WaterGridElement.size * x - PLANE_MESH_SCALE;
                vertices[y * (resolution + 1) + x].z = WaterGridElement.size * y - PLANE_MESH_SCALE;
            }
        }

        mesh.vertices = vertices;

        grid = new WaterGridElement[resolution][];

        for(int i = 0; i < resolution; i++)
        {
            grid[i] = new WaterGridElement[resolution];
            for(int j = 0; j < resolution; j++)
            {
                grid[i][j] = new WaterGridElement();
                // Row i follows z and column j follows x. With resolution 10, grid[2][3] uses
                // vertices 25, 26, 36 and 37.
                grid[i][j].vBottomLeft = i * (resolution + 1) + j;
                grid[i][j].vBottomRight = i * (resolution + 1) + j + 1;
                grid[i][j].vTopLeft = (i + 1) * (resolution + 1) + j;
                grid[i][j].vTopRight = (i + 1) * (resolution + 1) + j + 1;
            }
        }

        for(int i = 0; i < resolution; i++)
        {
            for(int j = 0; j < resolution; j++)
            {
                grid[i][j].gBottom = (i - 1 >= 0) ? grid[i - 1][j] : null;
                grid[i][j].gTop = (i + 1 < resolution) ? grid[i + 1][j] : null;
                grid[i][j].gLeft = (j - 1 >= 0) ? grid[i][j - 1] : null;
                grid[i][j].gRight = (j + 1 < resolution) ? grid[i][j + 1] : null;
            }
        }
    }

    private void buildCache()
    {
        terrainHeights = new float[(resolution + 1) * (resolution + 1)];
        RaycastHit hit;
        for(int i = 0; i < vertices.Length; i++)
        {
            // The ray starts 10 units above the vertex along the object's up axis and runs 30
            // units down, ignoring the Water layer. A miss stores float.MaxValue, so that corner
            // can never count as covered.
            if(Physics.Raycast(transform.TransformPoint(vertices[i]) + transform.up * CACHE_RAYCAST_RAISE_AMT, -transform.up, out hit, CACHE_RAYCAST_DISTANCE, waterMask))
            {
                terrainHeights[i] = hit.point.y;
            }
            else
            {
                terrainHeights[i] = float.MaxValue;
            }
        }
    }

    private WaterGridElement worldPointToGridElement(Vector3 pt)
    {
        pt = transform.InverseTransformPoint(pt);

        // Maps local coordinates back to cell indices. With resolution 10, local x 0.4 gives 5.4,
        // which is column 5. The point must lie over the plane to land inside the grid.
        pt.x = (pt.x + PLANE_MESH_SCALE) * resolution / (2 * PLANE_MESH_SCALE);
        pt.z = (pt.z + PLANE_MESH_SCALE) * resolution / (2 * PLANE_MESH_SCALE);

        return grid[Mathf.FloorToInt(pt.z)][Mathf.FloorToInt(pt.x)];
    }

    private void nextCheck()
    {
        currentElement = checkQueue.Dequeue();

        // A cell can be queued by several neighbours, so repeats are dropped. Cells that fail the
        // test are also marked discovered, and the fill does not spread from them.
        if(currentElement == null || currentElement.discovered)
            return;

        currentElement.discovered = true;

        // A cell fills when the water height reaches the terrain at any one of its four corners.
        // Only filled cells queue their neighbours.
        if(transform.position.y >= terrainHeights[currentElement.vBottomLeft] ||
           transform.position.y >= terrainHeights[currentElement.vBottomRight] ||
           transform.position.y >= terrainHeights[currentElement.vTopLeft] ||
           transform.position.y >= terrainHeights[currentElement.vTopRight])
        {
            currentElement.filled = true;
            if(currentElement.gTop != null)
                checkQueue.Enqueue(currentElement.gTop);
            if(currentElement.gBottom != null)
                checkQueue.Enqueue(currentElement.gBottom);
            if(currentElement.gLeft != null)
                checkQueue.Enqueue(currentElement.gLeft);
            if(currentElement.gRight != null)
                checkQueue.Enqueue(currentElement.gRight);
        }
    }

    private void beginCheck()
    {
        for(int i = 0; i < grid.Length; i++)
        {
            for(int j = 0; j < grid[i].Length; j++)
            {
                grid[i][j].filled = false;
                grid[i][j].discovered = false;
            }
        }
        checkQueue.Enqueue(worldPointToGridElement(rootWaterPoint.position));
        while(checkQueue.Count > 0)
            nextCheck();
        reconstructMesh();
    }

    private void reconstructMesh()
    {
        tris.Clear();
        for(int i = 0; i < grid.Length; i++)
        {
            for(int j = 0; j < grid[i].Length; j++)
            {
                if(grid[i][j].filled)
                {
                    // Each filled cell adds two triangles that share the edge from top-left to
                    // bottom-right.
                    tris.Add(grid[i][j].vBottomLeft);
                    tris.Add(grid[i][j].vTopLeft);
                    tris.Add(grid[i][j].vBottomRight);

                    tris.Add(grid[i][j].vTopLeft);
                    tris.Add(grid[i][j].vTopRight);
                    tris.Add(grid[i][j].vBottomRight);
                }
            }
        }
        mesh.triangles = tris.ToArray();
        mesh.RecalculateNormals();
    }
    // Start is called before the first frame update
    void Start()
    {
        mesh = GetComponent<MeshFilter>().mesh;
        waterMask = ~(1 << LayerMask.NameToLayer("Water"));

        buildGrid();
        buildCache();

        beginCheck();

        // Logs the corners of the first cell and of the cell above it, which exists only when
        // resolution is at least 2.
        Debug.Log("BL: " + vertices[grid[0][0].vBottomLeft]);
        Debug.Log("BR: " + vertices[grid[0][0].vBottomRight]);
        Debug.Log("TL: " + vertices[grid[0][0].vTopLeft]);
        Debug.Log("TR: " + vertices[grid[0][0].vTopRight]);
        Debug.Log("=================");
        Debug.Log("BL: " + vertices[grid[0][0].gTop.vBottomLeft]);
        Debug.Log("BR: " + vertices[grid[0][0].gTop.vBottomRight]);
        Debug.Log("TL: " + vertices[grid[0][0].gTop.vTopLeft]);
        Debug.Log("TR: " + vertices[grid[0][0].gTop.vTopRight]);


        Debug.Log("=================");
        Debug.Log(vertices[worldPointToGridElement(rootWaterPoint.position).vBottomLeft]);
    }

    // Update is called once per frame
    void Update()
    {
        beginCheck();
    }
}
