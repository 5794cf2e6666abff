/*
 * Builds a flat square grid of cells on the attached mesh and, whenever the object's world height
 * changes, draws only the cells reachable from a root cell whose corners pass a vertical raycast
 * test. Start lays out the vertices, each cell's corner indices and neighbour links, and picks the
 * root cell. Update throttles checks and detects height changes. beginCheck clears per-check
 * state, runs the recursive flood fill in checkGridItem, then reconstructMesh turns every filled
 * cell into two triangles. The grid, discoveredVerts and gridEdges are scratch state shared by
 * these calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaterLevelTest4 : MonoBehaviour
{
    /// <summary>
    /// Cells per side; the mesh gets (resolution + 1) squared vertices and resolution squared
    /// cells, e.g. 10 gives 121 vertices and 100 cells.
    /// </summary>
    public int resolution = 10;
    /// <summary>
    /// Checks per second; 0 lets a check run every frame.
    /// </summary>
    public float updateRate = 30f;

    public enum RaycastDirection
    {
        UP,
        DOWN
    }
    public RaycastDirection raycastDirection = RaycastDirection.DOWN;
    public Transform rootWaterPoint;

    /// <summary>
    /// Starts at float.MinValue so the first check the timer allows sees a height change.
    /// </summary>
    private float lastY = float.MinValue;
    private int rootX, rootY;

    /// <summary>
    /// Rays reach this far from their start point, in world units.
    /// </summary>
    private float raycastRange = 50f;
    private LayerMask mask;
    /// <summary>
    /// Scratch buffer holding the four corner indices of the cell being checked.
    /// </summary>
    private int[] gridEdges = new int[4];

    /// <summary>
    /// Half the side of the plane in local units, so vertices run from -5 to 5 on x and z.
    /// </summary>
    private const float PLANE_MESH_SCALE = 5f;

    private float gridItemSize;
    private Mesh mesh;

    private WaterGridItem[][] grid;
    /// <summary>
    /// Per-vertex raycast result for the current check, indexed like the mesh vertices, so a corner
    /// shared by up to four cells is cast only once.
    /// </summary>
    private WaterVertexStatus[] discoveredVerts;

    public enum WaterVertexStatus
    {
        UNDISCOVERED,
        DISCOVERED_PASSED,
        DISCOVERED_FAILED
    }

    /// <summary>
    /// One cell: its four corner vertex indices, links to its neighbours (null at the grid edge)
    /// and the flags the flood fill sets.
    /// </summary>
    public class WaterGridItem
    {
        public bool filled;
        public bool discovered;

        public int vTopLeft, vTopRight, vBottomLeft, vBottomRight;
        public WaterGridItem gTop, gBottom, gLeft, gRight;

        public WaterGridItem()
        {
            filled = false;
            discovered = false;

            vTopLeft = vTopRight = vBottomLeft = vBottomRight = -1;
            gTop = gBottom = gLeft = gRight = null;
        }
    }

    private void Start()
    {
        mesh = GetComponent<MeshFilter>().mesh;
        // Rays hit every layer except the one named Water.
        mask = ~(1 << LayerMask.NameToLayer("Water"));

        // Width of one cell; with resolution 10 it is 2 * 5 / 10 = 1.
        gridItemSize = 2 * PLANE_MESH_SCALE / resolution;

        grid = new WaterGridItem[resolution][];

        List<Vector3> vertices = new List<Vector3>();
        Vector3 vertex = Vector3.zero;

        // Vertices go x-major: index x * (resolution + 1) + y sits at local (x * size - 5, 0, y *
        // size - 5).
        for (int x = 0; x <= resolution; x++)
        {
            for (int y = 0; y <= resolution; y++)
            {
                vertex.x = x * gridItemSize - PLANE_MESH_SCALE;
                vertex.y = 0;
                vertex.z = y * gridItemSize - PLANE_MESH_SCALE;
                vertices.Add(vertex);
            }
        }

        for (int x = 0; x < resolution; x++)
        {
            grid[x] = new WaterGridItem[resolution];

            for (int y = 0; y < resolution; y++)
            {
                grid[x][y] = new WaterGridItem();
                // With resolution 10, cell (0,0) gets BL 0, BR 11, TL 1, TR 12, i.e. local
                // (-5,-5), (-4,-5), (-5,-4), (-4,-4).
                grid[x][y].vBottomLeft = x * (resolution + 1) + y;
                grid[x][y].vBottomRight = (x + 1) * (resolution + 1) + y;
                grid[x][y].vTopLeft = x * (resolution + 1) + y + 1;
                grid[x][y].vTopRight = (x + 1) * (resolution + 1) + y + 1;
            }
        }

        for (int x = 0; x < resolution; x++)
        {
            for (int y = 0; y < resolution; y++)
            {
                // Left/right step along x and bottom/top along y; edge cells get null, which
                // checkGridItem treats as nothing to visit.
                grid[x][y].gLeft = (x - 1 >= 0) ? grid[x - 1][y] : null;
                grid[x][y].gRight = (x + 1 < resolution) ? grid[x + 1][y] : null;
                grid[x][y].gTop = (y + 1 < resolution) ? grid[x][y + 1] : null;
                grid[x][y].gBottom = (y - 1 >= 0) ? grid[x][y - 1] : null;
            }
        }

        mesh.vertices = vertices.ToArray();
        discoveredVerts = new WaterVertexStatus[vertices.Count];

        // Default root is the middle cell, (5,5) for resolution 10, kept when no root point is set
        // or the point lies outside the grid.
        rootX = rootY = resolution / 2;

        if (rootWaterPoint != null)
        {
            Vector3 loc = rootWaterPoint.position;
            // The root point is compared in the mesh's local space, where only its x and z matter.
            loc = transform.InverseTransformPoint(loc);

            for (int x = 0; x < resolution; x++)
            {
                for (int y = 0; y < resolution; y++)
                {
                    // The first cell whose x/z square contains the point wins; on a shared border
                    // the lower x index wins, then the lower y.
                    if (loc.x >= mesh.vertices[grid[x][y].vBottomLeft].x &&
                        loc.x <= mesh.vertices[grid[x][y].vBottomRight].x &&
                        loc.z >= mesh.vertices[grid[x][y].vBottomLeft].z &&
                        loc.z <= mesh.vertices[grid[x][y].vTopLeft].z
                    ) {
                        rootX = x;
                        rootY = y;
                        return;
                    }
                }
            }
        }
    }

    private float updateTimer;

    private void Update()
    {
        // After a check runs the timer resets to zero, dropping any time past the interval; with
        // updateRate 30 checks are at least about 0.033 s apart.
        updateTimer += Time.deltaTime;
        if (updateRate != 0f && updateTimer < 1f / updateRate) {
            return;
        }
        updateTimer = 0;

        // Only a change in world y triggers a rebuild; moving on x/z or rotating does not.
        if (transform.position.y != lastY)
        {
            beginCheck();
            lastY = transform.position.y;
        }
    }

    private void beginCheck()
    {
        // Every cell and vertex is reset so each check starts from scratch; otherwise cells
        // discovered last time would block the fill.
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

        // Only cells connected to the root through filled cells can become filled.
        checkGridItem(grid[rootX][rootY]);

        reconstructMesh();
    }

    private Vector3 vertexToWorldPoint(int index)
    {
        // Rays start where the vertex is now in world space, after any movement of the object.
        return transform.TransformPoint(mesh.vertices[index]);
    }

    private void checkGridItem(WaterGridItem item)
    {
        // Null is a missing neighbour at the edge; discovered cells are skipped so each cell is
        // tested once per check and the recursion ends.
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
            if (discoveredVerts[gridEdges[i]] == WaterVertexStatus.UNDISCOVERED)
            {
                // UP: a vertex passes when nothing lies above it within range. DOWN: it passes
                // when something lies below it within range.
                if (raycastDirection == RaycastDirection.UP)
                {
                    if (Physics.Raycast(vertexToWorldPoint(gridEdges[i]), transform.up, raycastRange, mask))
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
                    if (Physics.Raycast(vertexToWorldPoint(gridEdges[i]), -transform.up, raycastRange, mask))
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

        // Marked before recursing so neighbours that link back to this cell stop at it.
        item.discovered = true;

        // One passing corner fills the cell and spreads the fill to its neighbours; a cell with no
        // passing corner stays empty and stops the fill there.
        if (
            discoveredVerts[item.vBottomLeft] == WaterVertexStatus.DISCOVERED_PASSED ||
            discoveredVerts[item.vBottomRight] == WaterVertexStatus.DISCOVERED_PASSED ||
            discoveredVerts[item.vTopLeft] == WaterVertexStatus.DISCOVERED_PASSED ||
            discoveredVerts[item.vTopRight] == WaterVertexStatus.DISCOVERED_PASSED
        ) {
            item.filled = true;

            checkGridItem(item.gTop);
            checkGridItem(item.gBottom);
            checkGridItem(item.gLeft);
            checkGridItem(item.gRight);
        } else {
            item.filled = false;
        }
    }

    private List<int> tris = new List<int>();

    private void reconstructMesh()
    {
        // The list is a field reused between rebuilds; clearing drops the previous triangles.
        tris.Clear();

        for (int x = 0; x < grid.Length; x++)
        {
            for (int y = 0; y < grid[x].Length; y++)
            {
                if (grid[x][y].filled)
                {
                    // Two triangles per filled cell, BL-TL-BR and TL-TR-BR, both clockwise seen
                    // from above, the winding Unity draws as front-facing.
                    tris.Add(grid[x][y].vBottomLeft);
                    tris.Add(grid[x][y].vTopLeft);
                    tris.Add(grid[x][y].vBottomRight);

                    tris.Add(grid[x][y].vTopLeft);
                    tris.Add(grid[x][y].vTopRight);
                    tris.Add(grid[x][y].vBottomRight);
                }
            }
        }

        // Only the index buffer changes; the vertices stay as Start set them, and normals are
        // recomputed for the new triangles.
        mesh.triangles = tris.ToArray();
        mesh.RecalculateNormals();
    }
}
