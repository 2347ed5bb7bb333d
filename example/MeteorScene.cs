// The game's scene, laid out in code as the Unity scene would be: objects, boxes, layers, prefabs and serialized fields.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the whole game in code and keeps the objects that callers and tests inspect in public
/// fields. The steps run in the order the references need: each object or component exists before a
/// later Add hands it to a field.
/// </summary>
public class MeteorScene
{
    /// <summary>
    /// These are layer numbers. The masks below are bit sets, so 1 &lt;&lt; WallLayer is 256, 1
    /// &lt;&lt; MeteorLayer is 512, and the spawner's mask of both is 768.
    /// </summary>
    public const int WallLayer = 8;
    public const int MeteorLayer = 9;

    public readonly GameObject Door;
    public readonly GameObject House;
    public readonly GameObject Player;
    public readonly GameObject EndScreen;
    public readonly GameObject MeteorSpawner;
    public readonly GameObject MainMenu;
    public readonly GameObject Title;

    public MeteorScene()
    {
        // This must run first. Each GameObject constructor joins the one static scene, so a second
        // MeteorScene would otherwise sit among the first one's objects, time and held keys.
        Engine.Reset();
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        Add<ScreenShake>(camera, "_shakeDuration", 0.3f, "_shakeIntensity", 8.0f);

        // The yard: meteors spawn at x -200..200, y -100..140, fenced just outside.
        Box("Left Fence", new Vector2(-210, 20), new Vector2(20, 280), WallLayer);
        // Boxes are centred on their position, so this fence spans x 200..220. Together the fences
        // enclose x -200..200 and y -100..140.
        Box("Right Fence", new Vector2(210, 20), new Vector2(20, 280), WallLayer);
        Box("Bottom Fence", new Vector2(0, -110), new Vector2(440, 20), WallLayer);
        Box("Top Fence", new Vector2(-120, 150), new Vector2(200, 20), WallLayer);
        Box("Top Fence", new Vector2(120, 150), new Vector2(200, 20), WallLayer);
        // The top fences cover x -220..-20 and 20..220. The door fills the gap between them on the
        // wall layer, which puts it inside the movement mask while it is active.
        Door = Box("Door", new Vector2(0, 150), new Vector2(40, 20), WallLayer);
        House = Box("House", new Vector2(0, 200), new Vector2(80, 60), 0);

        // The player's box is its reach, around its 28-wide body.
        Player = Box("Player", new Vector2(0, 200), new Vector2(48, 48), 0);
        Player.AddComponent<SpriteRenderer>();
        Animator animator = Player.AddComponent<Animator>();
        Add<LayerManager>(Player, "_update", true);
        // Both scripts start disabled, because Engine.Frame sends Update only to enabled
        // behaviours. The tests expect both to be enabled once the intro ends.
        Add<MovementScript>(Player, "Speed", 100.0f, "mask", (LayerMask)(1 << WallLayer)).enabled = false;
        Add<MeteorHitScript>(Player, "_collider", Player.GetComponent<BoxCollider2D>(), "_animator", animator, "_mask", (LayerMask)(1 << MeteorLayer)).enabled = false;

        EndScreen = new GameObject("End Screen");
        Text endText = EndScreen.AddComponent<Text>();
        EndScreen.SetActive(false);
        EndManager endManager = Add<EndManager>(House, "_endScreen", endText, "_door", Door, "_player", Player);

        // An object made with a build action is a prefab kept out of the scene, and Instantiate
        // runs the action on a fresh object. These three prefabs come first because the meteor's
        // action captures them.
        GameObject explosion = new GameObject("Explosion", o => Blank(o));
        GameObject crater = new GameObject("Crater", o => Blank(o));
        GameObject rubble = new GameObject("Rubble", o => Add<LayerManager>(Blank(o)));
        // Child uses the plain constructor, so each clone brings its own Rock and Shadow scene
        // objects. The rock's reference point is that clone's transform.
        GameObject meteor = new GameObject("Meteor", o =>
        {
            o.layer = MeteorLayer;
            o.AddComponent<BoxCollider2D>().size = new Vector2(32, 32);
            o.AddComponent<AudioSource>();
            GameObject rock = Blank(Child("Rock", o));
            Add<LayerManager>(rock, "_referencePoint", o.transform);
            GameObject shadow = Blank(Child("Shadow", o));
            Add<MeteorScript>(o, "meteor", rock, "shadow", shadow, "explosion", explosion, "_spriteRenderer", rock.GetComponent<SpriteRenderer>(), "_crater", crater, "_rubble", rubble);
        });
        MeteorSpawner = Box("Meteor Spawner", Vector2.zero, new Vector2(32, 32), 0);
        // GetComponent<MovementScript> finds the component added above. Moved before that line, it
        // would give null.
        Add<MeteorShowerScript>(MeteorSpawner, "_meteor", meteor, "_mask", (LayerMask)(1 << WallLayer | 1 << MeteorLayer), "_movementScript", Player.GetComponent<MovementScript>(), "_endScreen", endManager);
        MeteorSpawner.SetActive(false);

        GameObject logo = new GameObject("Logo", o => Add<LogoScript>(Blank(o)));
        MainMenu = new GameObject("Main Menu");
        MainMenu.AddComponent<AudioSource>();
        CutSceneScript cutScene = Add<CutSceneScript>(MainMenu, "_player", Player, "_door", Door, "_meteorSpawner", MeteorSpawner, "_logo", logo);
        Add<MainMenuScript>(MainMenu, "_cutScene", cutScene);
        Title = Child("Title", MainMenu);
        Title.AddComponent<WiggleScript>();
    }

    /// <summary>Runs the game for some seconds, as frames of 1/60 s, with these keys held.</summary>
    public static void Play(float seconds, params KeyCode[] keys)
    {
        // Time is rounded to whole frames. For example, 5.4 s is 324 frames, 0.02 s rounds 1.2 to
        // one frame, and anything under 1/120 s runs no frames.
        for (int frame = (int)Math.Round(seconds * 60); frame > 0; frame--)
        {
            // The same keys are held in every frame, so a key is down only in a call's first
            // frame. If the previous call also held that key, it is not down at all.
            Engine.Frame(1.0f / 60, keys);
        }
    }

    /// <summary>Adds a component and sets its serialized fields by name, as loading a scene does.</summary>
    static T Add<T>(GameObject gameObject, params object[] fields) where T : Component, new()
    {
        T component = gameObject.AddComponent<T>();
        // The arguments come as name, value pairs. Each name must be a non-public instance field
        // of T, otherwise GetField gives null and SetValue throws.
        for (int i = 0; i < fields.Length; i += 2)
        {
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        }
        return component;
    }

    static GameObject Box(string name, Vector2 position, Vector2 size, int layer)
    {
        GameObject box = new GameObject(name) { layer = layer };
        box.transform.position = position;
        box.AddComponent<BoxCollider2D>().size = size;
        return box;
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>Missing art: a sprite with nothing in it.</summary>
    static GameObject Blank(GameObject gameObject)
    {
        gameObject.AddComponent<SpriteRenderer>();
        return gameObject;
    }
}
