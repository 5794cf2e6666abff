/*
 * Checks the house's ambience, water meshes and physics, scene tools and editor tools. Each test
 * builds or loads a scene through Game and Scenes helpers, advances time with Game.Do waits or
 * Engine.Step, then checks positions, meshes, sounds shown on Game.Screen and component fields.
 * The water tests share Pool, which builds a floor and a water plane whose component is set up
 * before it wakes, and FillsOverTheFloorAsTheWaterRises, which checks the mesh generated as the
 * plane rises past the floor.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AmbienceTests
{
    [Fact]
    public void ThunderSoundsAroundTheHouseButNotInTheBuildKitRound()
    {
        Game.StartRound1();
        Transform thunder = Program.Find<RandomThunder>("Thunder").transform;
        // The thunder's start is kept so its offset can be measured after the wait.
        Vector3 start = thunder.position;
        Game.Do("wait 20.1");
        Vector3 offset = thunder.position - start;
        Assert.Contains("Sound Thunder: thunder", Game.Screen);
        // After the wait the thunder is expected 10 m up and 50 m away horizontally; Tolerance
        // absorbs float error in both.
        Assert.Equal((10f, 50f), (offset.y, new Vector3(offset.x, 0, offset.z).magnitude), new Tolerance());

        Game.StartBuildKit();
        Game.Do("wait 31");
        // In the build-kit round no one-shot is expected even after 31 s.
        Assert.Null(Program.Find<AudioSource>("Thunder").lastOneShot);
    }

    /// <summary>
    /// Compares float pairs within 0.01 each; GetHashCode returns 0 so only Equals decides, which
    /// suits direct Assert.Equal use.
    /// </summary>
    class Tolerance : System.Collections.Generic.IEqualityComparer<(float, float)>
    {
        public bool Equals((float, float) a, (float, float) b) => Math.Abs(a.Item1 - b.Item1) < 0.01f && Math.Abs(a.Item2 - b.Item2) < 0.01f;
        public int GetHashCode((float, float) a) => 0;
    }

    [Fact]
    public void AreaAudioFollowsTheWallBesideThePlayerAndFallsSilentFarFromOne()
    {
        Game.StartRound1();
        // At x -8 the player is near the left wall; the left rain is expected on that wall at x
        // -12, level with the player's z of 5.
        PlayerComponents.playerControl.movePlayer(new Vector3(-8, 1, 5));
        Transform left = Program.Find<AreaAudio>("Rain Left").transform;
        Game.Do("wait 1");
        Assert.Contains("Sound Rain Left: rain", Game.Screen);
        Assert.Equal(-12f, left.position.x, 1);
        Assert.Equal(5f, left.position.z, 1);

        // At x 5 no wall is expected near enough, so the left rain should stop.
        PlayerComponents.playerControl.movePlayer(new Vector3(5, 1, 5));
        Game.Do("wait 0.5");

        Assert.DoesNotContain("Sound Rain Left", Game.Screen);
    }

    [Fact]
    public void TheCatWandersTurnsAwayFromWallsAndMeows()
    {
        Game.StartRound1();
        Transform cat = Program.Find<CatAI>("Cat").transform;
        Vector3 start = cat.position;
        // The path ahead must be clear before waiting, so the distance check measures wandering;
        // hits tagged "Cat" are excluded.
        Assert.DoesNotContain(Physics.SphereCastAll(start + Vector3.up * .25f, .25f, cat.forward, .5f), h => h.transform.tag != "Cat");

        Game.Do("wait 3");

        Assert.Contains("Sound Cat: meow", Game.Screen);
        // Moving 2 to 3.5 m in 3 s shows the cat walked; the height check shows it stayed at 0.15.
        Assert.InRange(Vector3.Distance(cat.position, start), 2f, 3.5f);
        Assert.Equal(0.15f, cat.position.y, 2);
    }
}

public class WaterTests
{
    // A 4 x 4 m floor under the middle of a 10 x 10 m water plane of 1 m cells, filled from the middle.
    static (GameObject water, Mesh mesh) Pool<T>(Action<T> setUp, Vector3 scale) where T : MonoBehaviour
    {
        Game.StartEmpty();
        // The floor spans -2 to 2 in x and z with its top at y 0.
        Scenes.Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(4, 1, 4));
        GameObject water = new GameObject("Water");
        // The object stays inactive while the component is added and setUp fills fields such as
        // rootWaterPoint, so its Awake and OnEnable run only once it is activated.
        water.SetActive(false);
        water.layer = LayerMask.NameToLayer("Water");
        // At y -0.5 the plane sits below the floor's top, so nothing should be covered yet.
        water.transform.position = new Vector3(0, -0.5f, 0);
        water.transform.localScale = scale;
        Mesh mesh = water.AddComponent<MeshFilter>().mesh;
        setUp(water.AddComponent<T>());
        water.SetActive(true);
        return (water, mesh);
    }

    /// <summary>
    /// The default of 36 is 6 x 6 one-metre cells, the floor plus a one-cell rim, matching the 3 m
    /// bound checked below.
    /// </summary>
    static void FillsOverTheFloorAsTheWaterRises(GameObject water, Mesh mesh, int cells = 36)
    {
        Game.Do("wait 0.2");
        // Below the floor's top the mesh has no triangles.
        Assert.Empty(mesh.triangles);

        // Raising 1 m puts the water at y 0.5, above the floor.
        water.transform.position += Vector3.up;
        Game.Do("wait 0.2");

        Vector3[] vertices = mesh.vertices;
        // Each filled cell is two triangles, six indices.
        Assert.Equal(cells * 6, mesh.triangles.Length);
        // Every used vertex, in world space, must stay within 3 m of the centre in x and z, so the
        // fill has not spread past the rim.
        Assert.All(mesh.triangles.Select(i => water.transform.TransformPoint(vertices[i])), v => Assert.True(Math.Abs(v.x) <= 3.01f && Math.Abs(v.z) <= 3.01f));
        // each triangle faces up (Unity's front faces wind clockwise seen from the front)
        Assert.All(mesh.triangles.Chunk(3), t =>
        {
            Vector3 a = vertices[t[1]] - vertices[t[0]], b = vertices[t[2]] - vertices[t[0]];
            Assert.True(a.z * b.x - a.x * b.z > 0); // the y of a x b
        });
    }

    static Transform RootAt(Vector3 p)
    {
        // A bare transform marking where the fill starts.
        Transform root = new GameObject("Root").transform;
        root.position = p;
        return root;
    }

    // the plane's centre off the floor, so that the fill starts only from the root point's cell: 5 x 5 cells over the floor
    [Fact]
    public void WaterLevelTest4FillsOverTheFloor()
    {
        var (water, mesh) = Pool<WaterLevelTest4>(w => w.rootWaterPoint = RootAt(new Vector3(0.5f, 0, 0.5f)), Vector3.one);
        water.transform.position = new Vector3(3, -0.5f, 3);
        FillsOverTheFloorAsTheWaterRises(water, mesh, 25);
    }

    [Fact]
    public void WaterLevelTest5FillsOverTheFloor()
    {
        var (water, mesh) = Pool<WaterLevelTest5>(w => w.rootWaterPoint = RootAt(new Vector3(0.5f, 0, 0.5f)), Vector3.one);
        water.transform.position = new Vector3(3, -0.5f, 3);
        FillsOverTheFloorAsTheWaterRises(water, mesh, 25);
    }

    [Fact]
    public void WaterLevelTest5LookingUpFillsWhereNothingIsAbove()
    {
        // Looking up from y 1 with only the floor below, all 100 cells have nothing above and
        // fill: 600 indices.
        var (water, mesh) = Pool<WaterLevelTest5>(w => w.raycastDirection = WaterLevelTest5.RaycastDirection.UP, Vector3.one);
        water.transform.position = new Vector3(0, 1, 0);

        Game.Do("wait 0.2");

        Assert.Equal(100 * 6, mesh.triangles.Length);
    }

    [Fact]
    public void WaterLevelTest6FillsOverTheFloor()
    {
        var (water, mesh) = Pool<WaterLevelTest6>(w => { w.rootWaterPoint = RootAt(new Vector3(0.5f, 0, 0.5f)); w.resolution = 10; }, new Vector3(0.1f, 1, 0.1f));
        FillsOverTheFloorAsTheWaterRises(water, mesh);
    }

    [Fact]
    public void WaterSim7FillsOverTheFloor()
    {
        // a plane scaled 2, of 1 m cells, its centre off the floor's
        var (water, mesh) = Pool<WaterSim7>(w => { w.rootWaterPoint = RootAt(new Vector3(0.5f, 0, 0.5f)); w.resolution = 20; }, new Vector3(2, 1, 2));
        water.transform.position = new Vector3(-7, -0.5f, -7);
        FillsOverTheFloorAsTheWaterRises(water, mesh);
    }

    [Fact]
    public void WaterLiftsAndCarriesABodyInIt()
    {
        Game.StartEmpty();
        BoxCollider pool = Scenes.Box("Pool", Vector3.zero, new Vector3(20, 20, 20), trigger: true);
        pool.center = new Vector3(0, -2.5f, 0);
        pool.gameObject.AddComponent<WaterPhysics>().flowDirection = new Vector3(2, 0, 0);
        GameObject crate = Scenes.Box("Crate", new Vector3(0, -2, 0), Vector3.one).gameObject;
        Rigidbody body = crate.AddComponent<Rigidbody>();
        // in the trigger, above the water
        Rigidbody above = Scenes.Box("Crate Above", new Vector3(5, 5, 0), Vector3.one).gameObject.AddComponent<Rigidbody>();

        Game.Do("wait 0.5");

        // The crate starting at -2 is expected to rise, drift along +x with flowDirection, and get
        // drag 1, while the crate above the water keeps drag 0.
        Assert.True(body.velocity.y > 0 && crate.transform.position.y > -2);
        Assert.True(body.velocity.x > 0 && crate.transform.position.x > 0);
        Assert.Equal(1f, body.drag, 2);
        Assert.Equal(0f, above.drag);
    }
}

public class SceneToolTests
{
    [Fact]
    public void DoorController2OpensAndClosesItsDoorWithENearTheCamera()
    {
        Game.StartEmpty();
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        GameObject door = Scenes.Box("Door", new Vector3(0, 1, 3), new Vector3(1, 2, 0.1f)).gameObject;
        Animation anim = door.AddComponent<Animation>();
        anim.AddClip(new AnimationClip { length = 1 }, "Door_Open");
        anim.AddClip(new AnimationClip { length = 1 }, "Door_Close");
        GameObject handle = new GameObject("Handle");
        handle.transform.SetParent(door.transform, false);
        // The handle stays inactive until txtToDisplay is assigned, so the controller starts with
        // its prompt in place.
        handle.SetActive(false);
        DoorController2 controller = handle.AddComponent<DoorController2>();
        controller.txtToDisplay = new GameObject("Prompt", typeof(RectTransform));
        Text prompt = controller.txtToDisplay.AddComponent<Text>();
        handle.SetActive(true);
        Game.Do("wait 0.1");
        Assert.Equal("Press 'E' to Open", prompt.text);

        Game.Do("press E");
        // Opening is expected to disable the door's collider and closing to enable it again; the
        // second E comes after a wait equal to the 1 s clip.
        Assert.Equal(("Door_Open", "Press 'E' to Close", false), (anim.lastPlayed, prompt.text, door.GetComponent<BoxCollider>().enabled));
        Game.Do("wait 1", "press E");
        Assert.Equal(("Door_Close", "Press 'E' to Open", true), (anim.lastPlayed, prompt.text, door.GetComponent<BoxCollider>().enabled));

        // From 5 m behind the origin, 8 m from the door, the prompt is expected hidden.
        cam.transform.position = new Vector3(0, 0, -5);
        Game.Do("wait 0.1");
        Assert.False(controller.txtToDisplay.activeSelf);
    }

    [Fact]
    public void ObjectLocationResetPutsAFallenObjectBack()
    {
        Game.StartEmpty();
        GameObject ball = Scenes.Box("Ball", new Vector3(1, 2, 3), Vector3.one).gameObject;
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<ObjectLocationReset>().objectToRespawn = ball.transform;
        // lowest starts at the spawn height; back becomes true on any step where the ball rises,
        // which a falling body does only when put back.
        float lowest = 2;
        bool back = false;
        for (int i = 0; i < 100; i++)
        {
            float y = ball.transform.position.y;
            Engine.Step();
            lowest = Math.Min(lowest, ball.transform.position.y);
            back |= ball.transform.position.y > y;
        }
        Assert.True(back);
        // The ball is expected to fall to about y -10 before being put back.
        Assert.InRange(lowest, -10.5f, -9.5f);
    }

    [Fact]
    public void PanicGameModeCountsDownStopsOnBackspaceAndReloadsOnR()
    {
        // A fresh process lets R's reload be checked to land on SplashScene and drop the Panic
        // object.
        Game.NewProcess();
        PanicGameMode panic = new GameObject("Panic").AddComponent<PanicGameMode>();
        panic.timeLeft = 10;
        Game.Do("wait 1");
        // One second takes 10 down to 9; after Backspace the count stops, so it stays at 9.
        Assert.Equal(9f, panic.timeLeft, 1);
        Game.Do("press Backspace", "wait 1");
        Assert.False(panic.running);
        Assert.Equal(9f, panic.timeLeft, 1);

        Game.Do("press R");

        Assert.Empty(UnityEngine.Object.FindObjectsOfType<PanicGameMode>());
        Assert.Equal("SplashScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PanicGameModeStopsAtZero()
    {
        Game.StartEmpty();
        PanicGameMode panic = new GameObject("Panic").AddComponent<PanicGameMode>();
        panic.timeLeft = 0.5f;
        Game.Do("wait 1");
        // The countdown is expected to stop at 0, not go negative.
        Assert.Equal((false, 0f), (panic.running, panic.timeLeft));
    }

    [Fact]
    public void BasicCameraMovementFliesTheCamera()
    {
        Game.StartEmpty();
        Transform cam = new GameObject("Camera").AddComponent<BasicCameraMovement>().transform;
        Game.Do("hold W", "wait 1", "release W");
        // One second of W moves 2 m; with LeftShift the next second adds about 4 more, to 6 to
        // 6.2.
        Assert.Equal(2f, cam.position.z, 1);
        Game.Do("hold LeftShift", "hold W", "wait 1", "release W", "release LeftShift");
        Assert.InRange(cam.position.z, 6f, 6.2f);

        // Looking needs mouse button 0 held; 100 units of x are expected to turn 10 degrees and
        // lock the cursor.
        Input.SetMouseButton(0, true);
        Game.Do("mouse 100 0");

        Assert.Equal(10f, cam.eulerAngles.y, 1);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }
}

public class EditorToolTests
{
    [Fact]
    public void TextureTilingTilesTheUVsByScaleRecoloursAndResetsBoth()
    {
        Game.StartEmpty();
        GameObject wall = GameObject.CreatePrimitive(PrimitiveType.Cube);
        wall.transform.localScale = new Vector3(4, 2, 1);
        Texture texture = new Texture();
        Material material = wall.GetComponent<MeshRenderer>().sharedMaterial;
        // The texture goes on the shared material so its wrap mode can be checked afterwards.
        material.textures["_MainTex"] = texture;
        TextureTiling tiling = wall.AddComponent<TextureTiling>();
        tiling.run = true;
        Game.Do("wait 0.1");
        Mesh mesh = wall.GetComponent<MeshFilter>().mesh;
        // The 4 x 2 x 1 scale is expected to scale the UVs: uv[3] reaches (4, 2) and uv[18] (1,
        // 2), and the tiled mesh is a renamed instance.
        Assert.Equal(("Tiled Instance", new Vector2(4, 2), new Vector2(1, 2)), (mesh.name, mesh.uv[3], mesh.uv[18]));
        Assert.Equal(TextureWrapMode.Repeat, texture.wrapMode);

        (tiling.color, tiling.recolor, tiling.reset) = (new Color(1, 0, 0), true, true);
        Game.Do("wait 0.1");

        Assert.Equal(new Color(1, 0, 0), wall.GetComponent<MeshRenderer>().material.color);
        Assert.Equal("Cube", wall.GetComponent<MeshFilter>().mesh.name);

        // resetColor puts back the very material the cube had at first.
        tiling.resetColor = true;
        Game.Do("wait 0.1");
        Assert.Same(material, wall.GetComponent<MeshRenderer>().sharedMaterial);
    }

    [Fact]
    public void SplitWallToolSplitsAWallUndoesAndRecovers()
    {
        Game.StartEmpty();
        GameObject wall = GameObject.CreatePrimitive(PrimitiveType.Cube);
        wall.transform.localScale = new Vector3(4, 3, 0.2f);
        SplitWallTool tool = wall.AddComponent<SplitWallTool>();
        tool.run = true;
        Game.Do("wait 0.1");
        GameObject half = UnityEngine.Object.FindObjectsOfType<MeshFilter>().Select(m => m.gameObject).Single(g => g != wall);
        // The wall is halved along x: each half 2 m wide, centred at x 1 and x -1.
        Assert.Equal((new Vector3(1, 0, 0), new Vector3(2, 3, 0.2f)), (wall.transform.position, wall.transform.localScale));
        Assert.Equal((new Vector3(-1, 0, 0), new Vector3(2, 3, 0.2f)), (half.transform.position, half.transform.localScale));
        // The new half does not carry the tool.
        Assert.Null(half.GetComponent<SplitWallTool>());

        tool.undo = true;
        Game.Do("wait 0.1");
        Assert.Equal((Vector3.zero, new Vector3(4, 3, 0.2f)), (wall.transform.position, wall.transform.localScale));
        // Undo restores the wall and destroys the half; Unity's == null is true for a destroyed
        // object.
        Assert.True(half == null);

        tool.run = true;
        Game.Do("wait 0.1");
        // Recover after a second split is also expected to restore the whole wall.
        tool.recover = true;
        Game.Do("wait 0.1");
        Assert.Equal((Vector3.zero, new Vector3(4, 3, 0.2f)), (wall.transform.position, wall.transform.localScale));
    }
}
