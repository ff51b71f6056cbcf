/*
 * Main menu that shows money and the record and links to play, rank, help, car shop and a sound
 * toggle. Each OnShow loads the current theme's sprite set from Resources into m_dicThemeRes and
 * applies it. OnHide destroys those objects, clears every sprite reference and unloads unused
 * assets, so theme art stays loaded only while the menu is shown. The sound icon reads from the
 * same cache, so SetupThemeType must run before it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Mogo.Util;

public class UIMenu : UIUnit
{
    #region 初始化和按钮事件
    void Start()
    {
        UIListener.Get(m_btnPlay.gameObject).onClick = OnStartGame;
        UIListener.Get(m_btnStar.gameObject).onClick = OnRate;
        UIListener.Get(m_btnRange.gameObject).onClick = OnClickRank;
        UIListener.Get(m_btnSound.gameObject).onClick = OnClickSound;
        UIListener.Get(m_btnHelp.gameObject).onClick = OnClickHelp;
        UIListener.Get(m_btnCar.gameObject).onClick = OnClickCar;

        EventDispatcher.AddEventListener<int>(UIEvent.MoneyChange, OnMoneyChange);

        // The rate button is hidden and the bottom row is moved to x -125.
        m_btnStar.gameObject.SetActive(false);
        m_rtBottom.anchoredPosition = new Vector2(-125, m_rtBottom.anchoredPosition.y);
    }

    void OnMoneyChange(int money)
    {
        m_txtGold.text = money.ToString();
    }

    protected override void OnShow()
    {
        base.OnShow();
        // Money is initialised before the labels below read it.
        Game.s_instance.InitMoney();

        m_imgGoldNumber.SetNumber(Game.s_instance.Money, ref SpriteBank.s_instance.m_arrSpRecord);
        m_imgRecordNumber.SetNumber(ScoreMgr.s_instance.GetRecord(), ref SpriteBank.s_instance.m_arrSpRecord);
        m_txtRecord.text = string.Format("纪录：{0}", ScoreMgr.s_instance.GetRecord().ToString());

        m_btnCar.transform.localScale = Vector3.one;
        // A buyable car makes the shop button pulse through the scale tween with its Animator
        // turned off; otherwise the Animator is re-enabled.
        if (CarInventory.s_instance.CanBuyAnyCar)
        {
            m_btnCar.GetComponent<Animator>().enabled = false;
            m_btnCar.GetComponent<UITweenScale>().Play(Vector3.one * 0.9f, Vector3.one * 1.1f);
        }
        else
        {
            m_btnCar.GetComponent<Animator>().enabled = true;
        }

        // Order matters: SetupSoundImg looks up the theme entry that SetupThemeType adds.
        SetupThemeType();
        SetupSoundImg();

        m_txtGold.text = Game.s_instance.Money.ToString();

        MyAd.s_instance.SetAdmobVisible(false);
    }

    void SetupThemeType()
    {
        int type = Game.s_instance.m_themeType;
        //处理金币和数字 
        switch (type)
        {
            // Theme 3 uses white gold text and digits; every other theme uses black.
            case 3:
                m_txtGold.color = Color.white;
                m_imgGoldNumber.SetColor(Color.white);
                break;

            default:
                m_txtGold.color = Color.black;
                m_imgGoldNumber.SetColor(Color.black);
                break;
        }

        // The theme value indexes m_arrResName, so it must be 0 to 3. The instantiated object is
        // kept only for its MenuRes sprites.
        if (m_dicThemeRes.ContainsKey(type) == false)
        {
            var obj = Resources.Load(m_arrResName[type]);
            var go = GameObject.Instantiate(obj) as GameObject;

            m_dicThemeRes.Add(type, go.GetComponent<MenuRes>());
        }

        var res = m_dicThemeRes[type];
        m_topFrameAni.m_arrSp = res.m_arrSpTopAni;
        m_btnHelp.image.sprite = res.m_spHelp;
        m_imgPlay.sprite = res.m_spPlay;
        m_btnCar.image.sprite = res.m_spCarShop;
        m_btnRange.image.sprite = res.m_spRank;
        m_btnSound.image.sprite = res.m_spSoundOn;
        m_btnStar.image.sprite = res.m_spStar;
        m_imgBg.texture = res.m_textureBg;

        // Init runs after the frames are swapped, so the animation uses the new theme's sprites.
        m_topFrameAni.Init();
    }
    void OnClickCar(GameObject go)
    {
        UIMgr.s_instance.Show("CarShop", true);
    }

    void OnClickHelp(GameObject go)
    {
        UIMgr.s_instance.Show("Help", true);
    }

    void OnClickSound(GameObject go)
    {
        // The click sound plays only when sound is switched on.
        AudioManager.s_instance.BIsSoundOn = !AudioManager.s_instance.BIsSoundOn;
        SetupSoundImg(true);
    }

    void SetupSoundImg(bool bNeedSound = false)
    {
        if (AudioManager.s_instance.BIsSoundOn)
        {
            m_imgSound.sprite = m_dicThemeRes[Game.s_instance.m_themeType].m_spSoundOn;
            if (bNeedSound)
            {
                AudioManager.s_instance.PlaySound(3);
            }
        }
        else
        {
            m_imgSound.sprite = m_dicThemeRes[Game.s_instance.m_themeType].m_spSoundOf;
        }
    }

    void OnClickRank(GameObject go)
    {
        UIMgr.s_instance.Show("Rank", true);
    }

    void HandleAuthenticated(bool success)
    {
        Debug.Log("*** HandleAuthenticated: success = " + success);

        if (success)
        {
        }
    }

    void OnRate(GameObject go)
    {
        Game.s_instance.GotoComment();
    }

    public void OnStartGame(GameObject go)
    {
        Game.s_instance.Retry();
    }

    #endregion

    #region 加载和释放资源
    /// <summary>
    /// Per-theme cache filled by SetupThemeType and emptied in OnHide.
    /// </summary>
    public Dictionary<int, MenuRes> m_dicThemeRes = new Dictionary<int, MenuRes>();
    string[] m_arrResName = new string[]
    {
        "MenuRes/MenuGrass",
        "MenuRes/MenuDesert",
        "MenuRes/MenuSnow",
        "MenuRes/MenuNight"
    };

    protected override void OnHide()
    {
        base.OnHide();

        foreach (var item in m_dicThemeRes)
        {
            // Under Unity's equality, destroyed objects compare equal to null, so entries already
            // destroyed are skipped.
            if (item.Value == null)
            {
                continue;
            }

            if (item.Value.gameObject == null)
            {
                continue;
            }

            GameObject.Destroy(item.Value.gameObject);
        }

        m_dicThemeRes.Clear();

        // References are cleared so the unload call below can free the theme sprites and texture.
        m_topFrameAni.m_arrSp = null;
        m_topFrameAni.m_img.sprite = null;
        m_btnHelp.image.sprite = null;
        m_imgPlay.sprite = null;
        m_btnCar.image.sprite = null;
        m_btnRange.image.sprite = null;
        m_btnSound.image.sprite = null;
        m_btnStar.image.sprite = null;
        m_imgBg.texture = null;

        Resources.UnloadUnusedAssets();
    }
    #endregion

    public RectTransform m_rtBottom;
    public Image m_imgPlay;
    public UIFrameAni m_topFrameAni;
    public RawImage m_imgBg;

    public UIImageNumber m_imgRecordNumber;
    public UIImageNumber m_imgGoldNumber;

    public Image m_imgSound;

    public Button m_btnPlay;
    public Button m_btnStar;
    public Button m_btnRange;
    public Button m_btnSound;
    public Button m_btnHelp;
    public Button m_btnCar;

    public Text m_txtGold;
    public Text m_txtRecord;
}
