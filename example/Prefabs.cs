// The prefabs the scripts load with Resources.Load, built in code from blank placeholder art.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code every prefab the game's scripts load: Register hands Engine one builder per
/// Resources path, and the UI builders wire each screen's public fields with Fill before fixing up
/// the parts Fill cannot.
/// </summary>
public static class Prefabs
{
    /// <summary>A blank placeholder sprite of w x h world units.</summary>
    public static Sprite Art(string name, float w = 1, float h = 1)
    {
        // At 100 pixels per unit, w = 1.5 makes a 150-pixel-wide texture; the sprite pivots on its
        // centre.
        var tex = new Texture2D((int)(w * 100), (int)(h * 100)) { name = name };
        var sp = Sprite.Create(tex, new Rect(0, 0, w * 100, h * 100), new Vector2(0.5f, 0.5f), 100);
        sp.name = name;
        return sp;
    }

    /// <summary>
    /// Named "0" to "9", so Program's Digits can read a shown number back by joining sprite names.
    /// </summary>
    static Sprite[] Digits() { return Enumerable.Range(0, 10).Select(i => Art(i.ToString())).ToArray(); }

    public static GameObject Ui(string name, Transform parent)
    {
        var go = new GameObject(name, typeof(RectTransform));
        // With a null parent the object stays at the root, as for the UI root and the detached
        // templates.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>A child object named after each empty public field, of the field's type.</summary>
    public static void Fill(Component owner)
    {
        foreach (var f in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            var t = f.FieldType;
            // Fields already set are kept, which lets BuildUI assign a template before calling
            // Fill; fields that are neither a GameObject nor a Component, such as floats and
            // arrays, are skipped.
            if (f.GetValue(owner) != null || !(t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))) continue;
            var go = Ui(f.Name, owner.transform);
            // The child is made with a RectTransform, so Transform and RectTransform fields both
            // take its transform.
            if (t == typeof(GameObject)) f.SetValue(owner, go);
            else if (typeof(Transform).IsAssignableFrom(t)) f.SetValue(owner, go.transform);
            else
            {
                // A Selectable field such as a Button gets an Image beside it before the component
                // itself is added.
                if (typeof(Selectable).IsAssignableFrom(t)) go.AddComponent<Image>();
                f.SetValue(owner, go.AddComponent(t));
            }
        }
    }

    static T Screen<T>(string name, Transform root) where T : UIUnit
    {
        var go = Ui(name, root);
        // Screens start inactive; nothing shows until UIMgr calls Show.
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    static UITweenScale Pulse(GameObject go)
    {
        var ts = go.AddComponent<UITweenScale>();
        ts.m_duration = 0.5f;
        // PingPong on a 0.5 s scale tween; Program's show reports the object as pulsing while its
        // scale is not one.
        ts.m_aniType = UITween.AniType.PingPong;
        return ts;
    }

    public static void Register()
    {
        Engine.RegisterPrefab("UIMgr", BuildUI);
        Engine.RegisterPrefab("AudioMgr", () =>
        {
            var go = new GameObject("AudioMgr");
            var am = go.AddComponent<AudioManager>();
            // Seven named clips, each one second long: 44100 samples at 44100 Hz on one channel.
            am.m_arrClip = new[] { "bgm", "crash", "drift", "sound_on", "coin", "select", "buy" }
                .Select(n => AudioClip.Create(n, 44100, 1, 44100, false)).ToArray();
            go.AddComponent<AudioSource>();
            go.AddComponent<AudioSource>();
            return go;
        });
        string[] themes = { "Grass", "Desert", "Snow", "Night" };
        // Since C# 5 each foreach pass has its own th, so every lambda below keeps its own theme.
        foreach (var th in themes)
        {
            Engine.RegisterPrefab("MapRes/" + th, () =>
            {
                var go = new GameObject(th);
                // Four scenery objects per theme, each 1.5 units square.
                go.AddComponent<MapRes>().m_arrMapPerfab = Enumerable.Range(0, 4).Select(i =>
                {
                    var obj = new GameObject(th + "Scenery" + i);
                    obj.AddComponent<SpriteRenderer>().sprite = Art(th + "Scenery" + i, 1.5f, 1.5f);
                    return obj;
                }).ToArray();
                return go;
            });
            Engine.RegisterPrefab("MenuRes/Menu" + th, () =>
            {
                var go = new GameObject("Menu" + th);
                var res = go.AddComponent<MenuRes>();
                res.m_arrSpTopAni = Enumerable.Range(0, 3).Select(i => Art("Menu" + th + "_top" + i)).ToArray();
                res.m_spHelp = Art("Menu" + th + "_help");
                res.m_spPlay = Art("Menu" + th + "_play");
                res.m_spStar = Art("Menu" + th + "_star");
                res.m_spCarShop = Art("Menu" + th + "_carshop");
                res.m_spRank = Art("Menu" + th + "_rank");
                res.m_spSoundOn = Art("Menu" + th + "_soundon");
                res.m_spSoundOf = Art("Menu" + th + "_soundoff");
                res.m_textureBg = new Texture2D(640, 1136) { name = "Menu" + th + "_bg" };
                return go;
            });
        }
    }

    /// <summary>
    /// The root carries UIMgr and the shared services; each screen is a direct child whose object
    /// name ("Menu", "InGame", "GameOver" and so on) is the key UIMgr stores it under.
    /// </summary>
    static GameObject BuildUI()
    {
        var root = Ui("UIMgr", null);
        root.AddComponent<UIMgr>();
        var bank = root.AddComponent<SpriteBank>();
        bank.m_arrSpGoldNum = Digits();
        bank.m_arrSpRecord = Digits();
        bank.m_arrSpScore = Digits();
        // Eighteen car sprites named hero0 to hero17; Program's show sorts shop items by the
        // number after "hero".
        bank.m_arrSp = Enumerable.Range(0, 18).Select(i => Art("hero" + i, 0.5f, 0.9f)).ToArray();
        root.AddComponent<ShareMgr>();
        // Program's alert command casts PlatformUtil.s_instance to DeviceAlert, which only works
        // while the platform instance is this component.
        root.AddComponent<DeviceAlert>();
        var t = root.transform;

        var menu = Screen<UIMenu>("Menu", t);
        Fill(menu);
        // Fill gives m_topFrameAni its object but leaves that component's own m_img empty, so an
        // Image is added here.
        menu.m_topFrameAni.m_img = menu.m_topFrameAni.gameObject.AddComponent<Image>();
        menu.m_btnCar.gameObject.AddComponent<Animator>();
        Pulse(menu.m_btnCar.gameObject);

        var hud = Screen<UIScoreMgr>("InGame", t);
        Fill(hud);
        hud.m_goGuideLeft.AddComponent<Text>().text = "<< hold left";
        hud.m_goGuideRight.AddComponent<Text>().text = "hold right >>";

        var over = Screen<UIGameOver>("GameOver", t);
        Fill(over);
        over.m_btnCar.AddComponent<Button>();
        Pulse(over.m_btnCar);
        over.m_txtShareTip.text = "分享得100金币";
        // Fill puts every part directly under the screen; these lines move the score parts under
        // m_goType1 or m_goType2, so each shows or hides with its group.
        foreach (var c in new Component[] { over.m_txtScore, over.m_imgNumScore, over.m_txtHighest, over.m_imgNumScoreHighest })
            c.transform.SetParent(over.m_goType1.transform, false);
        over.m_txtScore2.transform.SetParent(over.m_goType2.transform, false);
        over.m_imgNumScore2.transform.SetParent(over.m_goType2.transform, false);
        var newRecord = Ui("m_txtNewRecord", over.m_goType2.transform);
        newRecord.AddComponent<Text>().text = "新纪录!";
        newRecord.AddComponent<Animation>().AddClip("NewRecord", 1f);
        newRecord.AddComponent<TweenAlpha>();

        var shop = Screen<UICarShop>("CarShop", t);
        // Set before Fill so Fill keeps this template instead of making a bare child.
        shop.m_goCarPrefab = CarItem();
        Fill(shop);
        shop.m_srollView.m_content = shop.m_listRoot;
        shop.m_txtCost.transform.SetParent(shop.m_btnOnBuy.transform, false);
        shop.m_txtNoMoney.transform.SetParent(shop.m_goNoMoney.transform, false);

        var help = Screen<UIHelp>("Help", t);
        Fill(help);

        var rank = Screen<UIRank>("Rank", t);
        // The row template is built detached and filled first, then assigned before Fill(rank) so
        // that Fill does not replace it.
        var row = Ui("RankRow", null).AddComponent<UIRankContent>();
        Fill(row);
        rank.m_perfabGird = row;
        Fill(rank);
        rank.m_goLoading.AddComponent<UIRotate>().m_rotateSpeed = 180;
        rank.m_goLoading.AddComponent<Text>().text = "loading...";

        Screen<UILoading>("Loading", t);
        return root;
    }

    /// <summary>
    /// The shop's item template: a detached Image with position and scale tweens of 0.2 s and a
    /// shine child with its own 0.3 s scale tween.
    /// </summary>
    static UICarItem CarItem()
    {
        var go = Ui("CarItem", null);
        var item = go.AddComponent<UICarItem>();
        item.m_rt = (RectTransform)go.transform;
        item.m_img = go.AddComponent<Image>();
        item.m_tp = go.AddComponent<UITweenPosition>();
        item.m_ts = go.AddComponent<UITweenScale>();
        item.m_tp.m_duration = item.m_ts.m_duration = 0.2f;
        item.m_goShine = Ui("m_goShine", go.transform);
        item.m_goShine.AddComponent<Image>();
        item.m_goShine.AddComponent<UITweenScale>().m_duration = 0.3f;
        return item;
    }
}
