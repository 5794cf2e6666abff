/*
 * Editor tool driven by inspector checkboxes that Update consumes. run writes UVs scaled by world
 * size over _textureScale and sets the material's textures to repeat. reset restores the cube
 * mesh, recolor tints an instance material, and resetColor restores the material that was saved
 * before recoloring.
 */
using System;
using UnityEngine;

[ExecuteInEditMode()]
public class TextureTiling : MonoBehaviour
{
    [Space]
    [Header("Tiling--------------------------------------------")]
    public Vector3 _textureScale = Vector3.one; //it should be the actual texture scale
    public bool run, reset;

    [Space]
    [Header("Recoloring---------------------------------------")]
    public Color color = Color.white;
    public bool recolor, resetColor;

    Mesh createdMesh;
    Material createdMaterial;
    Material initialMaterial;

    void Update()
    {
        if (run)
        {
            runTiling();
            // Each flag is cleared after its action, so ticking a box acts once.
            run = false;
        }
        if (reset)
        {
            resetTiling();
            reset = false;
        }

        if (recolor)
        {
            runColoring();
            recolor = false;
        }
        if (resetColor)
        {
            resetColoring();
            resetColor = false;
        }
    }


    void runColoring()
    {
        // The shared material is saved only when no tinted copy exists yet, so repeated recolors
        // keep the original.
        if (createdMaterial == null)
            initialMaterial = this.GetComponent<MeshRenderer>().sharedMaterial;
        // Reading .material gives this renderer its own copy, which createdMaterial keeps for
        // resetColoring to destroy.
        this.GetComponent<MeshRenderer>().material.color = this.color;
        createdMaterial = this.GetComponent<MeshRenderer>().material;
    }

    void resetColoring()
    {
        this.GetComponent<MeshRenderer>().material = initialMaterial;
        DestroyImmediate(createdMaterial);
    }

    void runTiling()
    {
        // Reading .mesh gives this object its own mesh instance, so editing it leaves the shared
        // asset alone; createdMesh keeps it for resetTiling.
        Mesh mesh = this.GetComponent<MeshFilter>().mesh;
        createdMesh = mesh;

        mesh.uv = generateUVs();
        mesh.name = "Tiled Instance";

        // sharedMaterial is used, so the wrap mode change reaches the texture assets themselves
        // and every object that uses them.
        Material material = this.GetComponent<MeshRenderer>().sharedMaterial;

        String[] properties = material.GetTexturePropertyNames();

        for (int i = 0; i < properties.Length; i++)
        {
            if (material.GetTexture(properties[i]) != null)
            {
                material.GetTexture(properties[i]).wrapMode = TextureWrapMode.Repeat;
            }
        }
    }

    Vector2[] generateUVs()
    {
        // Example: a box scaled 4 in x with _textureScale.x 2 gets front UVs from 0 to 2, so the
        // texture repeats twice.
        float x = transform.lossyScale.x / _textureScale.x;
        float y = transform.lossyScale.y / _textureScale.y;
        float z = transform.lossyScale.z / _textureScale.z;

        // Sized for a 24-vertex box mesh such as the cube primitive that resetTiling restores;
        // front and back use x and y, left and right z and y, top and bottom x and z.
        Vector2[] UVs = new Vector2[24];

        //Quad front

        UVs[2] = new Vector2(0, y);
        UVs[3] = new Vector2(x, y);
        UVs[0] = new Vector2(0, 0);
        UVs[1] = new Vector2(x, 0);
        //Quad Back

        UVs[7] = new Vector2(0, 0);
        UVs[6] = new Vector2(x, 0);
        UVs[11] = new Vector2(0, y);
        UVs[10] = new Vector2(x, y);
        //Quad Left

        UVs[19] = new Vector2(z, 0);
        UVs[17] = new Vector2(0, y);
        UVs[16] = new Vector2(0, 0);
        UVs[18] = new Vector2(z, y);


        //Quad Right  
        UVs[23] = new Vector2(z, 0);
        UVs[21] = new Vector2(0, y);
        UVs[20] = new Vector2(0, 0);
        UVs[22] = new Vector2(z, y);


        //Quad Top 
        UVs[4] = new Vector2(x, 0);
        UVs[5] = new Vector2(0, 0);
        UVs[8] = new Vector2(x, z);
        UVs[9] = new Vector2(0, z);
        //Quad Bottom
        UVs[13] = new Vector2(x, 0);
        UVs[14] = new Vector2(0, 0);
        UVs[12] = new Vector2(x, z);
        UVs[15] = new Vector2(0, z);

        return UVs;
    }
    void resetTiling()
    {
        // A temporary cube is created only to borrow its shared mesh, and is destroyed right
        // after.
        GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);

        this.GetComponent<MeshFilter>().mesh = cube.GetComponent<MeshFilter>().sharedMesh;

        if (createdMesh != null)
        {
            DestroyImmediate(createdMesh);
        }

        DestroyImmediate(cube);
    }
}
