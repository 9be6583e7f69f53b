// Fait la part de Unity : construit les scènes "mainScene" et "gameOver" à partir des scripts,
// puis lit des lignes "images sourisX sourisY [touche ...]" et affiche ce que le GUI a dessiné.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Run(Console.In, Console.Out);
    }

    /// <summary>
    /// Plays the game from input lines. Each line needs at least three words: the number of frames
    /// to run, then the mouse x and y in screen pixels, then any keys held. After each line it
    /// writes the labels drawn in the last frame run, joined with " | " and with newlines turned to
    /// spaces. For "1 400 300" it runs one frame with the pointer at the centre of the 800 by 600
    /// screen and no key held.
    /// </summary>
    public static void Run(TextReader input, TextWriter output)
    {
        // Scenes must be registered before Start, because Start looks the name up in
        // Engine.scenes.
        Scenes.Register();
        Engine.Start("mainScene");
        string line;
        // Quit is checked before each read, so once a line presses escape, no later line is read.
        while (!Engine.quit && (line = input.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Input is set once per line and stays the same for every frame of that line.
            Engine.SetInput(new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0f), words.Skip(3).ToArray());
            for (int i = 0; i < int.Parse(words[0]) && !Engine.quit; i++)
            {
                Engine.RunFrame();
            }
            // With a count of 0 no frame runs, so labels still hold the previous line's output and
            // it is printed again.
            output.WriteLine(string.Join(" | ", Engine.labels).Replace("\n", " "));
        }
    }
}

public static class Scenes
{
    /// <summary>
    /// Scenes are stored as builder actions by name. Engine.Load runs one after destroying the
    /// objects that are not kept, then sends Awake to the objects it created.
    /// </summary>
    public static void Register()
    {
        Engine.scenes["mainScene"] = MainScene;
        Engine.scenes["gameOver"] = () => new GameObject("Game Over").AddComponent<GameOverController>();
    }

    /// <summary>
    /// The object is parented first with worldPositionStays false, so x and y are relative to the
    /// parent. Width and height go into localScale, which the engine also uses as the collision box
    /// size.
    /// </summary>
    static GameObject Make(string name, string tag, float x, float y, float width, float height, Transform parent = null)
    {
        GameObject g = new GameObject(name) { tag = tag };
        g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, 0f);
        g.transform.localScale = new Vector3(width, height, 1f);
        return g;
    }

    // un prefab : un objet inactif
    static GameObject Prefab(string name, string tag, float width, float height)
    {
        GameObject g = Make(name, tag, 0f, 0f, width, height);
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// Makes an obstacle box tagged isObstacle with a collider. Under an inactive prefab it is
    /// inactive too, so it is neither found by tag nor collides until it is copied.
    /// </summary>
    static GameObject Box(float width, float height, Transform parent)
    {
        GameObject box = Make("Box", "isObstacle", 0f, 0f, width, height, parent);
        box.AddComponent<Collider>();
        box.AddComponent<ObstacleController>();
        return box;
    }

    /// <summary>
    /// Builds the playing scene: Marco, the scrolling camera, buildings, walls, light, background
    /// and score, plus three inactive obstacle prefabs handed to ObstacleGeneration.
    /// </summary>
    static void MainScene()
    {
        GameObject marco = Make("Marco", "Player", 0f, 5f, 1f, 1f);
        marco.AddComponent<Collider>();
        MarcoController marcoController = marco.AddComponent<MarcoController>();
        marcoController.movementSpeedThreshold = 3f;
        marcoController.rotationDistanceThreshold = 1f;
        marcoController.rotationSpeed = 90f;
        marcoController.maxRotationThreshold = 10f;
        marcoController.restingAngle = 20f;

        GameObject camera = Make("Main Camera", "MainCamera", 0f, 7.5f, 1f, 1f);
        // Pulls the camera back to z -10 after Make placed it. ScreenToWorldPoint adds the screen
        // z to this, so the tests pass z 10 to land on z 0.
        camera.transform.position = new Vector3(0f, 7.5f, -10f);
        // With orthographicSize 8 the 600-pixel-high screen spans 16 units. One pixel is then
        // 16/600 units, and the 800-pixel width spans about 21.3 units around the camera's x.
        camera.AddComponent<Camera>().orthographicSize = 8f;
        CameraController cameraController = camera.AddComponent<CameraController>();
        cameraController.scrollingSpeed = 2f;
        cameraController.difficulty = 1.0005f;
        cameraController.topLock = 9f;
        cameraController.botLock = 7.5f;
        cameraController.offset = -2f;
        cameraController.nbBuilding = 6;
        cameraController.spaceBtwBuilding = 4f;
        cameraController.player = marco;
        // Ten Building objects are made; after one frame the tests find six of them active, 4
        // units apart.
        for (int i = 0; i < 10; i++)
        {
            Make("Building", "Building", 0f, 3f, 3f, 6f);
        }

        foreach (float y in new[] { -1f, 16f })
        {
            GameObject wall = Make("Wall", "Untagged", 0f, y, 30f, 1f);
            wall.AddComponent<Collider>();
            wall.AddComponent<WallController>();
        }
        Make("Light", "Untagged", 0f, 12.5f, 1f, 1f).AddComponent<LightController>().yOffset = 5f;
        GameObject background = Make("Background", "Untagged", 0f, 7.5f, 30f, 16f);
        background.AddComponent<Renderer>();
        BackgroundScroll scroll = background.AddComponent<BackgroundScroll>();
        scroll.speed = 0.01f;
        scroll.depth = 20f;
        ScoreController score = Make("Score", "Untagged", 0f, 0f, 1f, 1f).AddComponent<ScoreController>();
        score.player = marco;
        score.display = "Score : ";

        // The crusher's two boxes are children, so each copy of the crusher brings its own pair.
        GameObject crusher = Prefab("Crusher", "Untagged", 1f, 1f);
        Box(2f, 2f, crusher.transform);
        Box(2f, 2f, crusher.transform);
        CrusherController crusherController = crusher.AddComponent<CrusherController>();
        crusherController.yTop = 15f;
        crusherController.yBot = 0f;
        crusherController.speed = 3f;

        GameObject upDowns = Prefab("Up-downs", "Untagged", 1f, 1f);
        UpDownsController upDownsController = upDowns.AddComponent<UpDownsController>();
        upDownsController.numberOfCubes = 3;
        upDownsController.separator = 3f;
        upDownsController.yTop = 15f;
        upDownsController.yBot = 0f;
        upDownsController.speed = 6f;
        // Box leaves its object active and at the root, so it is switched off here to act as a
        // prefab like the others.
        upDownsController.prefab = Box(1.5f, 4f, null);
        upDownsController.prefab.SetActive(false);

        GameObject wheel = Prefab("Wheel", "Untagged", 1f, 1f);
        RotatingObsController wheelController = wheel.AddComponent<RotatingObsController>();
        wheelController.radius = 3f;
        wheelController.numberOfCubes = 4;
        wheelController.speed = 45f;
        // The wheel's cube has a collider and the obstacle tag but no ObstacleController.
        wheelController.prefab = Prefab("Cube", "isObstacle", 1f, 1f);
        wheelController.prefab.AddComponent<Collider>();

        ObstacleGeneration generation = Make("Obstacles", "Untagged", 0f, 0f, 1f, 1f).AddComponent<ObstacleGeneration>();
        generation.density = 4;
        generation.separator = 12f;
        generation.minRNGSeparator = 80f;
        generation.maxRNGSeparator = 120f;
        generation.despawnDistance = -100f;
        // The tests pick prefabs by this order: 0 is the crusher, 1 the up-downs, 2 the wheel.
        generation.prefabs = new[] { crusher, upDowns, wheel };
    }
}
