/*
 * Lays out a flat grid 100 units across on the attached mesh and, when the object's world height
 * changes, draws only the cells connected to a root cell whose corners pass a height test. Start
 * builds vertices row by row, corner indices and neighbour links, and finds the root cell. If
 * caching is on, it stores one hit height per vertex and then raises the static cacheDone. Update
 * throttles and detects height changes. beginCheck resets per-check state, may skip a rising full
 * grid, and drains a breadth-first queue through checkGridItem. reconstructMesh rebuilds triangles
 * only when a processed cell's fill changed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaterLevelTest6 : MonoBehaviour
{
    /// <summary>
    /// Cells per side; with a plane half-width of 50, resolution 10 gives cells 10 units wide.
    /// </summary>
    public int resolution = 10;
    public float updateRate = 30f;

    public enum RaycastDirection
    {
        UP,
        DOWN
    }
    public RaycastDirection raycastDirection = RaycastDirection.DOWN;

    /// <summary>
    /// When true, checks compare vertex heights with hit heights recorded once at Start rather than
    /// casting rays.
    /// </summary>
    public bool cacheRaycastResults = true;

    public Transform rootWaterPoint;

    /// <summary>
    /// Local vertex positions; lookups read this list rather than the mesh.
    /// </summary>
    private List<Vector3> vertices = new List<Vector3>();
    /// <summary>
    /// Breadth-first work list; nulls and repeats are allowed and skipped on dequeue.
    /// </summary>
    private Queue<WaterGridItem> checkQueue = new Queue<WaterGridItem>();

    private float lastY = float.MinValue;
    private int rootX, rootY;

    private float raycastRange = 50f;
    private LayerMask mask;
    private int[] gridEdges = new int[4];
    /// <summary>
    /// World y of the ray hit per vertex index, taken with the object at its Start position.
    /// </summary>
    private float[] cachedResults;

    /// <summary>
    /// Whether any processed cell's fill changed this check; gates reconstructMesh.
    /// </summary>
    private bool cachedFillDifferent = false;
    /// <summary>
    /// Stays true after a check only if no processed cell failed, which on a connected grid means
    /// every cell was filled.
    /// </summary>
    private bool gridFull = false;

    /// <summary>
    /// Half-width in local units: vertices span -50 to 50 on x and z.
    /// </summary>
    private const float PLANE_MESH_SCALE = 50f;

    private float gridItemSize;
    private Mesh mesh;

    private WaterGridItem[][] grid;
    private WaterVertexStatus[] discoveredVerts;
    /// <summary>
    /// Static, so one flag is shared by every instance; generateCache sets it when any instance
    /// finishes its cache, and nothing here resets it.
    /// </summary>
    public static bool cacheDone = false;

    public enum WaterVertexStatus
    {
        UNDISCOVERED,
        DISCOVERED_PASSED,
        DISCOVERED_FAILED
    }

    public class WaterGridItem
    {
        public bool filled;
        public bool discovered;
        /// <summary>
        /// Fill state from the last check that processed the cell, kept across checks.
        /// </summary>
        public bool prevFilled;

        public int vTopLeft, vTopRight, vBottomLeft, vBottomRight;
        public WaterGridItem gTop, gBottom, gLeft, gRight;

        public WaterGridItem()
        {
            filled = discovered = prevFilled = false;

            vTopLeft = vTopRight = vBottomLeft = vBottomRight = -1;
            gTop = gBottom = gLeft = gRight = null;
        }
    }

    private void Start()
    {
        mesh = GetComponent<MeshFilter>().mesh;
        mask = ~(1 << LayerMask.NameToLayer("Water"));

        gridItemSize = 2 * PLANE_MESH_SCALE / resolution;

        grid = new WaterGridItem[resolution][];

        Vector3 vertex = Vector3.zero;

        // Outer x picks the row and inner y the column: index x * (resolution + 1) + y sits at
        // local (y * size - 50, 0, 50 - x * size).
        for (int x = 0; x <= resolution; x++)
        {
            for (int y = 0; y <= resolution; y++)
            {
                vertex.x = y * gridItemSize - PLANE_MESH_SCALE;
                vertex.y = 0;
                vertex.z = PLANE_MESH_SCALE - x * gridItemSize;
                vertices.Add(vertex);
            }
        }

        for (int x = 0; x < resolution; x++)
        {
            grid[x] = new WaterGridItem[resolution];

            for (int y = 0; y < resolution; y++)
            {
                grid[x][y] = new WaterGridItem();
                // With resolution 10, cell (0,0) gets TL 0, TR 1, BL 11, BR 12, i.e. local
                // (-50,50), (-40,50), (-50,40), (-40,40).
                grid[x][y].vBottomLeft = (x + 1) * (resolution + 1) + y;
                grid[x][y].vBottomRight = (x + 1) * (resolution + 1) + y + 1;
                grid[x][y].vTopLeft = x * (resolution + 1) + y;
                grid[x][y].vTopRight = x * (resolution + 1) + y + 1;
            }
        }

        for (int x = 0; x < resolution; x++)
        {
            for (int y = 0; y < resolution; y++)
            {
                // Left/right step along the column index y and top/bottom along the row index x;
                // gTop is row x + 1, which lies at lower z, and the fill treats all four links
                // alike.
                grid[x][y].gLeft = (y - 1 >= 0) ? grid[x][y - 1] : null;
                grid[x][y].gRight = (y + 1 < resolution) ? grid[x][y + 1] : null;
                grid[x][y].gTop = (x + 1 < resolution) ? grid[x + 1][y] : null;
                grid[x][y].gBottom = (x - 1 >= 0) ? grid[x - 1][y] : null;
            }
        }

        mesh.vertices = vertices.ToArray();
        discoveredVerts = new WaterVertexStatus[vertices.Count];

        // Middle cell by default; resolution 10 gives row 5, column 5.
        rootX = rootY = resolution / 2;

        if (rootWaterPoint != null)
        {
            Vector3 loc = rootWaterPoint.position;
            loc = transform.InverseTransformPoint(loc);
            bool breaking = false;

            for (int x = 0; x < resolution; x++)
            {
                for (int y = 0; y < resolution; y++)
                {
                    // With resolution 10, a root point at local (-45, any y, 45) falls in cell
                    // (0,0); the first match in row-then-column order wins on borders.
                    if (loc.x >= vertices[grid[x][y].vBottomLeft].x &&
                        loc.x <= vertices[grid[x][y].vBottomRight].x &&
                        loc.z >= vertices[grid[x][y].vBottomLeft].z &&
                        loc.z <= vertices[grid[x][y].vTopLeft].z
                    ) {
                        rootX = x;
                        rootY = y;
                        breaking = true;
                        break;
                    }
                }
                if (breaking) {
                    break;
                }
            }
        }

        // generateCache reads world positions through the vertex list, so it runs only after the
        // vertices are built.
        if (cacheRaycastResults)
        {
            cachedResults = new float[vertices.Count];
            generateCache();
        }
    }

    private float updateTimer;

    private void Update()
    {
        updateTimer += Time.deltaTime;
        // updateRate 0 means every frame; otherwise at least 1 / updateRate seconds pass between
        // checks, about 0.033 s at 30.
        if (updateRate != 0f && updateTimer < 1f / updateRate) {
            return;
        }
        updateTimer = 0;

        // Only world y changes trigger a check; lastY is written afterwards so beginCheck can
        // still compare against the previous height.
        if (transform.position.y != lastY)
        {
            beginCheck();
            lastY = transform.position.y;
        }
    }

    private void beginCheck()
    {
        for (int x = 0; x < grid.Length; x++)
        {
            for (int y = 0; y < grid[x].Length; y++)
            {
                grid[x][y].filled = false;
                grid[x][y].discovered = false;
            }
        }
        for (int i = 0; i < discoveredVerts.Length; i++) {
            discoveredVerts[i] = WaterVertexStatus.UNDISCOVERED;
        }

        // Reset before the early return below, so a skipped check leaves the mesh untouched.
        cachedFillDifferent = false;

        // A full grid that has moved up since the last check skips the fill and rebuild; the
        // filled flags cleared above stay false until the next check that runs the fill.
        if (gridFull)
        {
            if (transform.position.y > lastY)
            {
                return;
            }
        }

        // Assumed true until checkGridItem meets a cell with no passing corner.
        gridFull = true;

        checkQueue.Enqueue(grid[rootX][rootY]);
        while (checkQueue.Count > 0) {
            checkGridItem();
        }

        reconstructMesh();
    }

    private Vector3 vertexToWorldPoint(int index)
    {
        return transform.TransformPoint(vertices[index]);
    }

    private void generateCache()
    {
        Vector3 vertex;
        RaycastHit hit;
        // +1 for UP, -1 for DOWN; it sets the ray direction and moves the start 10 units to the
        // opposite side of the vertex.
        float dirFilter = (raycastDirection == RaycastDirection.UP) ? 1 : -1;

        for (int i = 0; i < cachedResults.Length; i++)
        {
            vertex = vertexToWorldPoint(i);
            vertex.y += 10 * -dirFilter;

            if (Physics.Raycast(vertex, transform.up * dirFilter, out hit, raycastRange, mask))
            {
                // Example DOWN: vertex at world y 3 with a floor at y 1; the ray starts at 13,
                // hits at 1, and 1 is stored.
                cachedResults[i] = hit.point.y;
            } else {
                // A miss stores float.MaxValue in both directions, so that vertex never passes in
                // cached mode.
                cachedResults[i] = float.MaxValue;
            }
        }

        // Set only after every vertex has a cached value.
        cacheDone = true;
    }

    /// <summary>
    /// Scratch fields shared by checkGridItem calls instead of locals.
    /// </summary>
    private Vector3 vertexPoint;

    private WaterGridItem item;

    private void checkGridItem()
    {
        // Each call handles one queued cell; beginCheck loops until the queue is empty.
        item = checkQueue.Dequeue();

        if (
            item == null ||
            item.discovered
        ) {
            return;
        }

        gridEdges[0] = item.vBottomLeft;
        gridEdges[1] = item.vBottomRight;
        gridEdges[2] = item.vTopLeft;
        gridEdges[3] = item.vTopRight;

        for (int i = 0; i < gridEdges.Length; i++)
        {
            // A corner shared by up to four cells is tested once per check; later cells read its
            // stored status.
            if (discoveredVerts[gridEdges[i]] == WaterVertexStatus.UNDISCOVERED)
            {
                vertexPoint = vertexToWorldPoint(gridEdges[i]);

                if (cacheRaycastResults)
                {
                    // Passes when the vertex is now above its hit height; with the cached 1 above,
                    // a vertex at y 1.5 passes and one at y 0.8 fails.
                    if (vertexPoint.y > cachedResults[gridEdges[i]])
                    {
                        discoveredVerts[gridEdges[i]] = WaterVertexStatus.DISCOVERED_PASSED;
                    } else {
                        discoveredVerts[gridEdges[i]] = WaterVertexStatus.DISCOVERED_FAILED;
                    }
                } else {
                    // Without the cache, UP passes when nothing is above within range and DOWN
                    // passes when something is below.
                    if (raycastDirection == RaycastDirection.UP)
                    {
                        if (Physics.Raycast(vertexPoint, transform.up, raycastRange, mask))
                        {
                            discoveredVerts[gridEdges[i]] = WaterVertexStatus.DISCOVERED_FAILED;
                        }
                        else
                        {
                            discoveredVerts[gridEdges[i]] = WaterVertexStatus.DISCOVERED_PASSED;
                        }
                    }
                    else
                    {
                        if (Physics.Raycast(vertexPoint, -transform.up, raycastRange, mask))
                        {
                            discoveredVerts[gridEdges[i]] = WaterVertexStatus.DISCOVERED_PASSED;
                        }
                        else
                        {
                            discoveredVerts[gridEdges[i]] = WaterVertexStatus.DISCOVERED_FAILED;
                        }
                    }
                }
            }
        }

        // Set before neighbours are queued, so any later copy of this cell in the queue is
        // skipped.
        item.discovered = true;

        // Any single passing corner fills the cell and queues all four neighbours; otherwise the
        // fill stops here and gridFull is cleared.
        if (
            discoveredVerts[item.vBottomLeft] == WaterVertexStatus.DISCOVERED_PASSED ||
            discoveredVerts[item.vBottomRight] == WaterVertexStatus.DISCOVERED_PASSED ||
            discoveredVerts[item.vTopLeft] == WaterVertexStatus.DISCOVERED_PASSED ||
            discoveredVerts[item.vTopRight] == WaterVertexStatus.DISCOVERED_PASSED
        ) {
            item.filled = true;

            checkQueue.Enqueue(item.gTop);
            checkQueue.Enqueue(item.gBottom);
            checkQueue.Enqueue(item.gLeft);
            checkQueue.Enqueue(item.gRight);
        } else {
            item.filled = false;

            gridFull = false;
        }

        // Only processed cells are compared; unreached cells keep their old prevFilled.
        if (item.filled != item.prevFilled)
        {
            cachedFillDifferent = true;
            item.prevFilled = item.filled;
        }
    }

    private List<int> tris = new List<int>();

    private void reconstructMesh()
    {
        // No processed cell changed, so the previous triangles stay.
        if (!cachedFillDifferent)
        {
            return;
        }
        
        tris.Clear();

        for (int x = 0; x < grid.Length; x++)
        {
            for (int y = 0; y < grid[x].Length; y++)
            {
                if (grid[x][y].filled)
                {
                    // BL-TL-BR and TL-TR-BR: two triangles per filled cell, both clockwise seen
                    // from above.
                    tris.Add(grid[x][y].vBottomLeft);
                    tris.Add(grid[x][y].vTopLeft);
                    tris.Add(grid[x][y].vBottomRight);

                    tris.Add(grid[x][y].vTopLeft);
                    tris.Add(grid[x][y].vTopRight);
                    tris.Add(grid[x][y].vBottomRight);
                }
            }
        }

        // Replacing the index buffer draws only the filled cells; normals follow the new
        // triangles.
        mesh.triangles = tris.ToArray();
        mesh.RecalculateNormals();
    }
}
