/*
 * Checks the game scripts by driving the stub engine directly. The constructor registers the
 * scenes, starts mainScene, and looks up Marco and the main camera. Each test then feeds pointer
 * positions and keys through Frames and inspects positions, labels and the loaded scene. Heights
 * narrows the obstacle generator to a single prefab so that one obstacle's boxes can be measured.
 * Engine keeps its objects, labels and scene in static fields shared by every test, which is why
 * parallel test runs are turned off and why each test restarts the scene.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// chaque test part d'une "mainScene" neuve, comme l'exemple
public class GameTests
{
    /// <summary>
    /// Refreshed by FindPlayer after every reload of mainScene, because loading destroys the old
    /// objects and builds new ones.
    /// </summary>
    GameObject marco;
    Camera camera;

    public GameTests()
    {
        Scenes.Register();
        Engine.Start("mainScene");
        FindPlayer();
    }

    void FindPlayer()
    {
        marco = GameObject.FindGameObjectWithTag("Player");
        camera = Camera.main;
    }

    /// <summary>
    /// Returns component T from the first active object that has one, and throws if there is none,
    /// since First is used.
    /// </summary>
    static T Find<T>() => Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).First(c => c != null);

    // sans point donné, le pointeur reste sur Marco, qui ne bouge pas
    void Frames(int count, float mouseX = -1f, float mouseY = 0f, string key = "")
    {
        for (int i = 0; i < count; i++)
        {
            // The pointer position is recomputed every frame, so it tracks Marco even after a test
            // moves him.
            Engine.SetInput(mouseX < 0 ? camera.WorldToScreenPoint(marco.transform.position) : new Vector3(mouseX, mouseY, 0f), key);
            Engine.RunFrame();
        }
    }

    [Fact]
    public void ExampleRunsTheGameOnItsInputUntilEscape()
    {
        StringWriter output = new StringWriter();
        // Line one prints the score after one frame. Line two runs up to 150 frames with the
        // pointer at the left edge, where Marco dies and gameOver loads. Line three presses
        // escape, which sets quit, so line four is never read and only three lines are written.
        Program.Run(new StringReader("1 400 300\n150 0 300\n1 0 300 escape\n1 0 300\n"), output);
        string[] lines = output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(3, lines.Length);
        Assert.Equal("Score : 0", lines[0]);
        Assert.StartsWith("GAME OVER Score : 0", lines[1]);
    }

    [Fact]
    public void MarcoFollowsThePointerCappedStillWithinThresholdAndTurns()
    {
        MarcoController controller = marco.GetComponent<MarcoController>();
        Vector3 start = marco.transform.position;
        // 0.4 units to the right is within rotationDistanceThreshold (1), so Marco holds his x. A
        // turn is 90 × 0.02 = 1.8 degrees, and the tilt after the frame is expected to be 3.6.
        Vector3 near = camera.WorldToScreenPoint(start + new Vector3(0.4f, 0f, 0f));
        float turn = controller.rotationSpeed * Time.deltaTime;
        Frames(1, near.x, near.y);
        Assert.Equal(start.x, marco.transform.position.x);
        Assert.Equal(2 * turn, marco.transform.eulerAngles.z, 3);

        Vector3 target = camera.ScreenToWorldPoint(new Vector3(800f, 600f, 10f));
        // The step is (2 + 3) × 0.02 = 0.1 units. Marco moves that far in one frame straight
        // toward the top-right corner, so the step plus the remaining distance equals the whole
        // distance.
        float step = (camera.GetComponent<CameraController>().scrollingSpeed + controller.movementSpeedThreshold) * Time.deltaTime;
        Frames(1, 800f, 600f);
        Vector3 moved = marco.transform.position;
        Assert.Equal(step, Vector3.Distance(start, moved), 4);
        Assert.Equal(Vector3.Distance(start, target), step + Vector3.Distance(moved, target), 4);

        // A z pushed off the plane is expected back at 0 after one frame.
        marco.transform.position = moved + Vector3.forward;
        Frames(1, 0f, 300f);
        Assert.Equal(0f, marco.transform.position.z);

        // penché jusqu'à l'angle maximum tant qu'il avance, puis revenu à l'angle de repos
        Frames(40, 800f, 600f);
        // The bounds are 10 − 1.8 to 10 + 3.6 degrees.
        Assert.InRange(marco.transform.eulerAngles.z, controller.maxRotationThreshold - turn, controller.maxRotationThreshold + 2 * turn);
        Frames(40);
        Assert.InRange(marco.transform.eulerAngles.z, controller.restingAngle, controller.restingAngle + 2 * turn);
    }

    [Fact]
    public void ScoreIsTheFurthestXReachedShownTopLeft()
    {
        int furthest = 0;
        for (int i = 0; i < 60; i++)
        {
            // Runs 40 frames with the pointer right of centre, then 20 left of it. furthest keeps
            // the integer part of the largest x, which the label must show even after Marco has
            // gone back.
            Frames(1, i < 40 ? 600f : 100f, 100f);
            furthest = Math.Max(furthest, (int)marco.transform.position.x);
        }
        Assert.True(furthest >= 2 && marco.transform.position.x < furthest);
        Assert.Equal(new[] { "Score : " + furthest }, Engine.labels);
    }

    [Fact]
    public void MarcoDiesOnObstaclesAndAtTheLeftEdgeOnly()
    {
        // Touching a wall must not end the game. FindGameObjectWithTag only sees active objects,
        // so the obstacle found next is a generated copy, not a box under an inactive prefab.
        marco.transform.position = Find<WallController>().transform.position;
        Frames(5);
        Assert.Equal("mainScene", Engine.scene);
        marco.transform.position = GameObject.FindGameObjectWithTag("isObstacle").transform.position;
        Frames(1);
        Assert.Equal("gameOver", Engine.scene);

        Engine.Start("mainScene");
        FindPlayer();
        // Screen x 0 at mid height is the left edge; screen z 10 cancels the camera's z of -10.
        marco.transform.position = camera.ScreenToWorldPoint(new Vector3(0f, 300f, 10f));
        Frames(1);
        Assert.Equal("gameOver", Engine.scene);
    }

    [Fact]
    public void GameOverShowsTheScoreThenEscapeQuitsAndRRetries()
    {
        Frames(30, 600f, 100f);
        int score = marco.GetComponent<MarcoController>().score;
        marco.transform.position = camera.ScreenToWorldPoint(new Vector3(0f, 300f, 10f));
        // The first frame detects the death and loads gameOver after its OnGUI, so that frame's
        // labels are still mainScene's. The second frame draws the game over text alone.
        Frames(2);
        Assert.Equal("GAME OVER\nScore : " + score + "\n\nPress r to retry!\nPress esc to exit.", Engine.labels.Single());
        // Loading gameOver destroyed Marco, since he was not kept.
        Assert.Null(GameObject.FindGameObjectWithTag("Player"));
        // Frames does not check quit, so frames still run after escape, and pressing r loads
        // mainScene again.
        Frames(1, 0f, 0f, "escape");
        Assert.True(Engine.quit);
        Frames(1, 0f, 0f, "r");
        // This must come after the reload so that Frames aims at the new Marco and camera.
        FindPlayer();
        Frames(1);
        Assert.Equal(new[] { "Score : 0" }, Engine.labels);
    }

    [Fact]
    public void CameraScrollsFasterAndFollowsMarcoBetweenTheLocks()
    {
        CameraController controller = camera.GetComponent<CameraController>();
        float[] marcoY = { 6.5f, 12f, 2f };
        // With offset -2, Marco at 6.5 gives 8.5, inside the locks; 12 is capped at topLock 9, and
        // 2 at botLock 7.5. Each frame also multiplies scrollingSpeed by 1.0005.
        float[] cameraY = { 6.5f - controller.offset, controller.topLock, controller.botLock };
        for (int i = 0; i < marcoY.Length; i++)
        {
            float x = camera.transform.position.x;
            float speed = controller.scrollingSpeed;
            marco.transform.position = new Vector3(0f, marcoY[i], 0f);
            Frames(1);
            Assert.Equal(x + speed * Time.deltaTime, camera.transform.position.x, 4);
            Assert.Equal(speed * controller.difficulty, controller.scrollingSpeed, 4);
            Assert.Equal(cameraY[i], camera.transform.position.y);
        }
    }

    [Fact]
    public void BuildingsAreShownApartAndTheOldestRecycledOnceTheCameraPasses()
    {
        Func<float[]> shown = () => GameObject.FindGameObjectsWithTag("Building").Select(b => b.transform.position.x).OrderBy(x => x).ToArray();
        Frames(1);
        // Six buildings stand 4 apart from -9 to 11. Moving the camera to x 3 moves the leftmost
        // one, at -9, to 15, one gap after the last.
        Assert.Equal(new[] { -9f, -5f, -1f, 3f, 7f, 11f }, shown());
        camera.transform.position += new Vector3(3f - camera.transform.position.x, 0f, 0f);
        Frames(1);
        Assert.Equal(new[] { -5f, -1f, 3f, 7f, 11f, 15f }, shown());
    }

    [Fact]
    public void ObstaclesAreKeptAheadUpToDensityAndRemovedOnlyOnceItIsReached()
    {
        ObstacleGeneration generation = Find<ObstacleGeneration>();
        Func<float[]> obstacles = () => Engine.objects.Where(g => g.transform.parent == generation.transform).Select(g => g.transform.position.x).ToArray();
        Frames(1);
        // Marco is moved with the camera so that he is not left at the left edge and killed.
        camera.transform.position += new Vector3(100f, 0f, 0f);
        marco.transform.position += new Vector3(100f, 0f, 0f);
        Frames(3);
        float[] xs = obstacles();
        Assert.Equal(generation.density, xs.Length);
        for (int i = 0; i < xs.Length; i++)
        {
            // The gaps, the first measured from x 0, lie between 12 × 80/100 = 9.6 and 12 ×
            // 120/100 = 14.4.
            Assert.InRange(xs[i] - (i == 0 ? 0f : xs[i - 1]), generation.separator * generation.minRNGSeparator / 100, generation.separator * generation.maxRNGSeparator / 100);
        }
        Frames(1);
        Assert.Empty(obstacles());
    }

    // les hauteurs locales (au dixième) des boîtes du premier obstacle, fait de ce prefab seul, après chaque nombre d'images
    float[] Heights(int prefab, params int[] frames)
    {
        ObstacleGeneration generation = Find<ObstacleGeneration>();
        // Restricting the prefabs before the first frame makes the first obstacle spawn from that
        // prefab.
        generation.prefabs = new[] { generation.prefabs[prefab] };
        Frames(1);
        // The boxes are gathered from the first obstacle's parent, inactive ones included, before
        // they move.
        ObstacleController[] boxes = Find<ObstacleController>().transform.parent.GetComponentsInChildren<ObstacleController>(true);
        // The frame counts add up: each entry runs that many more frames, then records every box's
        // local y rounded to a tenth. The result holds boxes × entries values.
        return frames.SelectMany(count =>
        {
            Frames(count);
            return boxes.Select(b => MathF.Round(b.transform.localPosition.y, 1)).ToArray();
        }).ToArray();
    }

    [Fact]
    public void CrusherBoxesCloseTowardsTheMiddleAndOpenAgain()
    {
        // Two crusher boxes, sampled after 1, 84 and 168 frames past the first frame, give six
        // heights.
        Assert.Equal(new[] { 13.9f, 1.1f, 9f, 6f, 14f, 1f }, Heights(0, 1, 83, 84));
    }

    [Fact]
    public void UpDownsEvenBoxesGoDownWhileOddOnesGoUp()
    {
        // Three boxes at three samples give nine heights.
        Assert.Equal(new[] { 12.9f, 2.1f, 12.9f, 2f, 13f, 2f, 13f, 2f, 13f }, Heights(1, 1, 91, 92));
        float[] xs = Find<UpDownsController>().GetComponentsInChildren<ObstacleController>(true).Select(b => b.transform.localPosition.x).ToArray();
        // The boxes are laid out separator (3) apart along local x.
        Assert.Equal(new[] { 0f, 3f, 6f }, xs);
    }

    [Fact]
    public void WheelCubesTurnOnTheirCircleAroundTheCentre()
    {
        ObstacleGeneration generation = Find<ObstacleGeneration>();
        generation.prefabs = new[] { generation.prefabs[2] };
        // The cube count is changed on the prefab before spawning, so the copy gets seven cubes.
        generation.prefabs[0].GetComponent<RotatingObsController>().numberOfCubes = 7;
        Frames(1);
        RotatingObsController wheel = Find<RotatingObsController>();
        Transform[] cubes = wheel.GetComponentsInChildren<Collider>(true).Select(c => c.transform).ToArray();
        Frames(50);
        Vector3 centre = wheel.transform.position;
        Assert.Equal(7.5f, centre.y);
        Assert.Equal(wheel.numberOfCubes, cubes.Length);
        for (int i = 0; i < cubes.Length; i++)
        {
            // Cube i starts at i × 360/7 degrees and turns 45 × 0.02 × 50 = 45 degrees in 50
            // frames, at radius 3 from the centre.
            double angle = (i * 360.0 / cubes.Length + wheel.speed * Time.deltaTime * 50) * Math.PI / 180;
            Vector3 expected = centre + new Vector3((float)Math.Cos(angle), (float)Math.Sin(angle), 0f) * wheel.radius;
            Assert.Equal(0f, Vector3.Distance(expected, cubes[i].position), 2);
            Assert.Equal(2f, cubes[i].localScale.x);
        }
    }

    [Fact]
    public void BackgroundOffsetScrollsWrapsAndStaysOnTheCamera()
    {
        BackgroundScroll background = Find<BackgroundScroll>();
        Material material = background.GetComponent<Renderer>().material;
        Frames(60);
        // The offset is 60 × 0.01 = 0.6 after 60 frames.
        Assert.Equal(60 * background.speed, material.mainTextureOffset.x, 0.001f);
        Frames(69);
        Vector3 p = camera.transform.position;
        Frames(1);
        // After 130 frames, 1.3 has wrapped past 1 to 0.3.
        Assert.Equal(130 * background.speed - 1f, material.mainTextureOffset.x, 0.001f);
        // p is read before the last frame, so the background sits at the camera's position from
        // the start of that frame, at z depth 20.
        Assert.Equal(0f, Vector3.Distance(new Vector3(p.x, p.y, background.depth), background.transform.position));
    }

    [Fact]
    public void LightAndWallsFollowTheCamera()
    {
        Frames(10);
        Vector3 p = camera.transform.position;
        Frames(1);
        LightController light = Find<LightController>();
        // As with the background, p is the camera's position from before the last frame. The light
        // sits 5 above it, and the walls share its x at their fixed heights of -1 and 16.
        Assert.Equal(0f, Vector3.Distance(p + new Vector3(0f, light.yOffset, 0f), light.transform.position));
        Vector3[] walls = Engine.objects.Where(g => g.GetComponent<WallController>() != null).Select(g => g.transform.position).ToArray();
        Assert.Equal(new[] { p.x, -1f, p.x, 16f }, walls.SelectMany(w => new[] { w.x, w.y }));
    }
}
