// The host's part: builds in code the scene that the Unity scene would hold and reads it back as the screen.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    public static Ball ball;
    public static Follower follower;
    public static GameObject crystal;
    private static Text[] texts;

    public static void Load()
    {
        // Host.Reset empties the scene, and the two instance fields are cleared so that the new
        // manager and generator are not taken for second copies, which destroy themselves as the
        // tests check.
        Host.Reset();
        GameManager.instance = null;
        LevelGenerator.instance = null;
        GameManager manager = Make<GameManager>(Vector3.zero);
        LevelGenerator level = Make<LevelGenerator>(Vector3.zero);
        // The ball, a 1-unit box centred at y 1, rests its bottom at 0.5 on the top of the 1-unit
        // start tile at (0, 0, -1).
        ball = Make<Ball>(new Vector3(0, 1, -1));
        ball.gameObject.AddComponent<Rigidbody>();
        Box(ball.gameObject, 1, false);
        Set(ball, "speed", 3f);
        // The position is set while the foot has no parent, so after parenting it becomes an
        // offset: the foot sits at (0, 0.5, -1), the ball's bottom, where its trigger touches the
        // tile.
        Foot foot = Make<Foot>(new Vector3(0, -0.5f, 0));
        foot.transform.parent = ball.transform;
        Box(foot.gameObject, 0.1f, true);
        follower = Make<Follower>(new Vector3(0, 10, -1));
        Set(follower, "ball", ball);
        Set(manager, "ball", ball);
        Set(manager, "follower", follower);

        // Prefab deactivates the objects the generator clones, so the host never starts, updates
        // or collides them; only the start tile stays in play.
        Set(level, "startBlock_scene", Tile(new Vector3(0, 0, -1)));
        Set(level, "startBlock_prefab", Prefab(Tile(Vector3.zero)));
        Set(level, "block_prefab", Prefab(Tile(Vector3.zero)));
        crystal = Make<Crystal>(Vector3.zero).gameObject;
        Box(crystal, 0.5f, true);
        Set(level, "crystal_prefab", Prefab(crystal));

        HUD hud = Make<HUD>(Vector3.zero);
        // texts follows the order of names, so texts[0] is the tap-to-play line, and Screen prints
        // the enabled ones in this order.
        string[] names = { "tapToPlay", "score", "highscore", "money", "nbGame" };
        texts = names.Select(n => Make<Text>(Vector3.zero)).ToArray();
        texts[0].text = "Tap to play";
        for (int i = 0; i < names.Length; i++) Set(hud, names[i], texts[i]);
    }

    public static string Screen()
    {
        // Each path tile shows as its x,z rounded to whole units; a hidden HUD text drops out of
        // the line rather than leaving a gap.
        string path = string.Join(" ", LevelGenerator.instance.blocks.Select(b => $"{b.transform.position.x:0},{b.transform.position.z:0}"));
        return string.Join(" | ", texts.Where(t => t.enabled).Select(t => t.text))
            + $" | ball {Show(ball.transform.position)} | camera {Show(follower.transform.position)} | path {path}";
    }

    private static string Show(Vector3 v) => $"{v.x:0.00} {v.y:0.00} {v.z:0.00}";

    private static T Make<T>(Vector3 position) where T : Component, new()
    {
        GameObject o = new GameObject();
        o.transform.position = position;
        return o.AddComponent<T>();
    }

    private static void Box(GameObject o, float size, bool isTrigger)
    {
        Collider box = o.AddComponent<Collider>();
        box.size = new Vector3(size, size, size);
        box.isTrigger = isTrigger;
    }

    // A path tile: a 1x1x1 solid box tagged "ground" with a Block.
    private static GameObject Tile(Vector3 position)
    {
        GameObject tile = Make<Block>(position).gameObject;
        tile.tag = "ground";
        Box(tile, 1, false);
        return tile;
    }

    private static GameObject Prefab(GameObject o)
    {
        o.SetActive(false);
        return o;
    }

    /// <summary>
    /// Only non-public instance fields are found; a wrong name makes GetField return null, and the
    /// call throws.
    /// </summary>
    private static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
