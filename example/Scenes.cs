// The scenes, built in code as the scripts expect them, and the prefabs of the Main scene.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code when Engine loads it, and registers per-theme road tiles and
/// the smoke effect as prefabs.
/// </summary>
public static class Scenes
{
    // Square road tiles of Tile x Tile units with a lane of Lane units; the car's size.
    const float Tile = 4f, Lane = 2f;
    /// <summary>
    /// The order Grass, Desert, Snow, Night fixes the index of each theme in sets, m_colorTheme and
    /// the other per-theme arrays below.
    /// </summary>
    static readonly string[] s_themes = { "Grass", "Desert", "Snow", "Night" };

    public static void Register()
    {
        // Each builder only creates the scene's root objects and scripts; what happens next is up
        // to those scripts.
        Engine.RegisterScene("PreLogo", () => new GameObject("PreLogo").AddComponent<PreLogo>());
        Engine.RegisterScene("Logo", () =>
        {
            new GameObject("GameLogo").AddComponent<GameLogo>();
            new GameObject("MyAd").AddComponent<MyAd>();
        });
        Engine.RegisterScene("Menu", () => new GameObject("Game").AddComponent<Game>());
        Engine.RegisterScene("Main", BuildMain);
        foreach (var th in s_themes)
            for (int i = 0; i < 4; i++)
            {
                // A for loop shares one i across passes, so without this copy every builder would
                // run with i == 4; th needs no copy, as each foreach pass has its own.
                int kind = i;
                Engine.RegisterPrefab("Road/" + th + i, () => RoadTile(th, kind));
            }
        Engine.RegisterPrefab("Effect/Smoke", () => new GameObject("Smoke").AddComponent<ParticleSystem>());
    }

    /// <summary>
    /// Takes two x and two y bounds in tile-local units and centres a solid box between them; Abs
    /// makes the order of each pair irrelevant, so (-2, -1, -2, 2) gives a 1 x 4 box at (-1.5, 0).
    /// </summary>
    static GameObject Wall(Transform tile, float x0, float x1, float y0, float y1)
    {
        var go = new GameObject("wall");
        go.transform.SetParent(tile, false);
        go.transform.localPosition = new Vector3((x0 + x1) / 2, (y0 + y1) / 2);
        go.AddComponent<BoxCollider2D>().size = new Vector2(Mathf.Abs(x1 - x0), Mathf.Abs(y1 - y0));
        go.AddComponent<Obstacle>();
        return go;
    }

    /// <summary>
    /// A trigger box named and tagged tag, so it reports overlaps without blocking the car.
    /// </summary>
    static GameObject Line(Transform tile, string tag, float x, float y, float w, float h)
    {
        var go = new GameObject(tag);
        go.tag = tag;
        go.transform.SetParent(tile, false);
        go.transform.localPosition = new Vector3(x, y);
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = true;
        return go;
    }

    /// <summary>kind 0 straight, 1 corner out right, 2 corner out left, 3 the tutorial straight.</summary>
    static Road RoadTile(string theme, int kind)
    {
        // With Tile 4 and Lane 2, h = 2 is the half tile and l = 1 the half lane.
        float h = Tile / 2, l = Lane / 2;
        var go = new GameObject(theme + "Road" + kind);
        var sprite = new GameObject("sprite");
        sprite.transform.SetParent(go.transform, false);
        sprite.AddComponent<SpriteRenderer>().sprite = Prefabs.Art(theme + "Road" + kind, Tile, Tile);
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(Tile, Tile);
        box.isTrigger = true;
        var road = go.AddComponent<Road>();
        // Kind 3 counts as a straight (type 0) and differs only by its Guide line.
        road.m_type = kind == 3 ? 0 : kind;
        road.m_isCorner = kind == 1 || kind == 2;
        // Right corners turn the exit by -90 degrees, left ones by 90, straights by 0.
        road.m_outRotation = kind == 1 ? -90 : kind == 2 ? 90 : 0;
        var t = go.transform;
        if (!road.m_isCorner)
        {
            // Walls fill x -2..-1 and 1..2 over the full height, leaving the lane x -1..1 open at
            // both ends.
            Wall(t, -h, -l, -h, h);
            Wall(t, l, h, -h, h);
            // The Guide line crosses the lane at the tile's centre, 2 wide and 0.2 high.
            if (kind == 3) Line(t, "Guide", 0, 0, Lane, 0.2f);
            return road;
        }
        // s is 1 for a right corner and -1 for a left one; multiplying x by s mirrors the layout.
        float s = kind == 1 ? 1 : -1;
        // The outer side and the far end are walled; the inner corner is a block.
        Wall(t, -s * h, -s * l, -h, h);
        // For s = 1 the outer wall fills x -2..-1, the strip x -1..2 / y 1..2 closes the far end
        // and the block x 1..2 / y -2..-1 is the inner corner, so the open edges are the bottom (x
        // -1..1) and the right (y -1..1); the else branch is the mirror for s = -1.
        if (s > 0) { Wall(t, -l, h, l, h); Wall(t, l, h, -h, -l); }
        else { Wall(t, -h, l, l, h); Wall(t, -h, -l, -h, -l); }
        // The turn guide is a thin trigger just inside the exit edge, at x = 1.9 for a right
        // corner, spanning the lane's height.
        Line(t, "GuideLeft", s * (h - 0.1f), 0, 0.2f, Lane);
        // Corners get a coin anchor at the tile's centre; straights return earlier and get none
        // here.
        road.m_posGold = new GameObject("posGold").transform;
        road.m_posGold.SetParent(t, false);
        return road;
    }

    /// <summary>
    /// A pooled coin parked at y = -100; its sprite with trigger and its +1 text start hidden, and
    /// its clips gold (1 s) and AddGold (0.5 s) wait to be played.
    /// </summary>
    static Gold Coin(int i)
    {
        var go = new GameObject("Gold" + i);
        go.transform.position = new Vector3(0, -100);
        var gold = go.AddComponent<Gold>();
        var ani = go.AddComponent<Animation>();
        ani.playAutomatically = false;
        ani.AddClip("gold", 1f);
        ani.AddClip("AddGold", 0.5f);
        gold.m_aniEatGold = ani;
        gold.m_goGold = new GameObject("gold");
        gold.m_goGold.transform.SetParent(go.transform, false);
        gold.m_goGold.AddComponent<SpriteRenderer>().sprite = Prefabs.Art("coin", 0.5f, 0.5f);
        var box = gold.m_goGold.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.5f, 0.5f);
        box.isTrigger = true;
        gold.m_goGold.SetActive(false);
        var txt = new GameObject("txt");
        txt.transform.SetParent(go.transform, false);
        txt.AddComponent<TextMesh>().text = "+1";
        gold.m_uiTweenTxt = txt.AddComponent<UITweenAlpha3DTxt>();
        gold.m_uiTweenTxt.m_duration = 0.5f;
        txt.SetActive(false);
        return gold;
    }

    static void BuildMain()
    {
        var start = new GameObject("StartPos").transform;

        var car = new GameObject("Car");
        var sr = car.AddComponent<SpriteRenderer>();
        car.AddComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.8f);
        // Unity sends 2D trigger and collision messages only when one of the two objects has a
        // Rigidbody2D; walls and lines have none, so the car supplies it.
        car.AddComponent<Rigidbody2D>();
        var c = car.AddComponent<Car>();
        c.m_fSpeedMax = 5f;
        c.m_fASpeedUp = 12f;
        c.m_fAStopNormal = 3f;
        c.m_fAStopWhenAdjust = 4f;
        c.m_fTurnSpeed = 200f;
        c.m_fATurnSpeed = 2000f;
        c.m_fAdjustSpeed = 200f;
        car.AddComponent<CarControl>();
        var effect = car.AddComponent<CarEffect>();
        // Loads the Smoke prefab made by Register, which Program.Boot runs before any scene loads.
        effect.m_psTurnPrefab = (ParticleSystem)Resources.Load("Effect/Smoke");
        // The car's box is 0.4 x 0.8, so the slots at x ±0.2, y -0.4 sit at the two corners of its
        // -y end.
        effect.m_slotLeft = Child(car, "slotLeft", -0.2f, -0.4f);
        effect.m_slotRight = Child(car, "slotRight", 0.2f, -0.4f);
        effect.m_psBow = Child(car, "explosion", 0, 0).gameObject.AddComponent<ParticleSystem>();
        var turn = car.AddComponent<TurnEffect>();
        turn.m_ps = effect.m_psTurnPrefab;
        c.m_effect = effect;
        c.m_turnEffect = turn;

        var rig = new GameObject("CameraRig");
        var control = rig.AddComponent<CameraControl>();
        control.m_objTarget = car.transform;
        control.m_normalSpeed = 1;
        control.m_turingSpeed = 0.6f;
        control.m_speedUpTime = control.m_slowDownTime = 0.5f;
        // The camera sits at the rig's origin and moves with the rig.
        var cam = Child(rig, "MainCamera", 0, 0).gameObject;
        cam.AddComponent<CameraShake>();

        var flash = new GameObject("ScreenFlash", typeof(RectTransform)).AddComponent<ScreenFlash>();
        flash.m_duration = 0.3f;
        flash.m_img = Prefabs.Ui("flash", flash.transform).AddComponent<Image>();
        // White with zero alpha, so the flash starts invisible.
        flash.m_img.color = new Color(1, 1, 1, 0);

        var map = new GameObject("MapMgr").AddComponent<MapMgr>();
        map.m_startPos = start;
        map.m_roadNum = 12;
        // Select passes each index to Coin, giving Gold0 to Gold4.
        map.m_arrGoldPool = Enumerable.Range(0, 5).Select(Coin).ToArray();

        var gen = new GameObject("MapObjectGenerator").AddComponent<MapObjectGenerator>();
        gen.m_target = car.transform;
        map.m_objGenerator = gen;

        var theme = new GameObject("MapTheme").AddComponent<MapTheme>();
        theme.m_carSr = sr;
        theme.m_camera = cam.AddComponent<Camera>();
        theme.m_mapMgr = map;
        theme.m_mapObjGenerator = gen;
        theme.m_nightBg = Enumerable.Range(0, 2).Select(i =>
        {
            var bg = new GameObject("NightBg" + i);
            bg.AddComponent<SpriteRenderer>().sprite = Prefabs.Art("NightBg" + i, 20, 20);
            return bg;
        }).ToArray();
        // One array of four road prefabs per theme, loaded by the Road/ names registered above;
        // sets[i] follows s_themes[i].
        var sets = s_themes.Select(th => Enumerable.Range(0, 4).Select(i => (Road)Resources.Load("Road/" + th + i)).ToArray()).ToArray();
        theme.m_arrRoadGrass = sets[0];
        theme.m_arrRoadDesert = sets[1];
        theme.m_arrRoadSnow = sets[2];
        theme.m_arrRoadNight = sets[3];
        // One colour per theme, in s_themes order.
        theme.m_colorTheme = new[] { new Color(0.55f, 0.8f, 0.4f), new Color(0.95f, 0.85f, 0.55f), new Color(0.95f, 0.95f, 1f), new Color(0.15f, 0.15f, 0.3f) };
        theme.m_arrGenerateRate = new[] { 30, 30, 30, 30 };
        theme.m_arrIngnoreNum = new[] { 3, 3, 3, 3 };

        new GameObject("Test").AddComponent<Test>();
    }

    static Transform Child(GameObject parent, string name, float x, float y)
    {
        var t = new GameObject(name).transform;
        t.SetParent(parent.transform, false);
        t.localPosition = new Vector3(x, y);
        return t;
    }
}
