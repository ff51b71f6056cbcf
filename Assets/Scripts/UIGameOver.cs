/*
 * End-of-run screen that shows the score and the record, lets the player enter a name, and offers
 * sharing, the car shop, retry and home. OnShow applies theme colours and calls Setup with the
 * static s_type, which picks one of two panels and decides whether a record should be uploaded.
 * UploadData sends the stored record with the saved name to the rank table at most once per Setup.
 * Every navigation button, sharing and quitting call it first. Sharing also pays a one-time coin
 * reward.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Runtime.CompilerServices;
using Mogo.Util;
using System.Collections.Generic;

public class UIGameOver : UIUnit
{
    void Start()
    {
        m_bHasUpload = false;

        s_instance = this;

        UIListener.Get(m_btnShare).onClick = OnClickShare;
        UIListener.Get(m_btnHome).onClick = OnClickHome;
        UIListener.Get(m_btnRetry).onClick = OnClickRetry;
        UIListener.Get(m_btnCar).onClick = OnClickCar;


        // The typed name is saved when editing ends, so UploadData can later read it from
        // PlayerPrefs.
        this.m_input.onEndEdit.AddListener(a=>
            {
                LockInput(this.m_input);
            });
        Debug.Log("GameOver start");

        m_goTxtName.SetActive(true);
        m_input.gameObject.SetActive(true);

        m_goType2.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 11.5f);
    }

    void OnClickCar(GameObject go)
    {
        UploadData();
        Game.s_instance.LoadUICar();
    }

    void OnClickRetry(GameObject go)
    {
        UploadData();
        Game.s_instance.Retry();
    }

    void OnClickHome(GameObject go)
    {
        UploadData();
        Game.s_instance.LoadMenu();
    }

    void OnClickUpload(GameObject go)
    {
        UploadData();
    }

    void OnClickShare(GameObject go)
    {
        UploadData();
        // The coin reward is given only on the first share, tracked by the game's BHasShare flag.
        if (Game.s_instance.BHasShare == false)
        {
            Game.s_instance.BHasShare = true;
            Game.s_instance.AddMoney(100);

            PlatformUtil.s_instance.ShowAlert("奖励", "获得100金币！", "确定", string.Empty, null);
        }

        StartCoroutine(DoShare());
    }

    protected override void OnShow()
    {
        // The hint about the share reward shows only until the player has shared once.
        m_txtShareTip.gameObject.SetActive(!Game.s_instance.BHasShare);

        if (Game.s_instance.m_themeType == 3)
        {
            this.m_imgGameOver.color = Color.white;
        }
        else
        {
            this.m_imgGameOver.color = Color.black;
        }

        Setup(s_type);

        m_btnCar.transform.localScale = Vector3.one;
        // When some car can be bought, the car button pulses between 0.9 and 1.1 scale; otherwise
        // it stops at normal size.
        if (CarInventory.s_instance.CanBuyAnyCar)
        {
            m_btnCar.GetComponent<Button>().transition = Selectable.Transition.ColorTint;
            m_btnCar.GetComponent<UITweenScale>().Play(Vector3.one * 0.9f, Vector3.one * 1.1f);
        }
        else
        {
            m_btnCar.GetComponent<Button>().transition = Selectable.Transition.Animation;
            m_btnCar.GetComponent<UITweenScale>().Stop(Vector3.one);
        }

        // Background tint per theme at half opacity; any other theme value keeps the current
        // colour.
        switch (Game.s_instance.m_themeType)
        {
            case 0:
                m_imgBg.color = new Color(1, 252f / 255f, 209f / 255f, 0.5f);
                break;
            case 1:
                m_imgBg.color = new Color(1, 245f / 255f, 191f / 255f, 0.5f);
                break;
            case 2:
                m_imgBg.color = new Color(1, 1, 1, 0.5f);
                break;
            case 3:
                m_imgBg.color = new Color(253f / 255f, 239f / 255f, 245f / 255f, 0.5f);
                break;
            default:
                break;
        }
    }

    void Setup(int type)
    {
        string value = PlayerPrefs.GetString("name", string.Empty);
        // Shows the saved name, or the default when none has been saved.
        if (value.Equals(string.Empty) == false)
        {
            m_input.text = value;
        }
        else
        {
            m_input.text = "drifter";
        }
        // Reset on every Setup so each new result can be uploaded again.
        m_bHasUpload = false;
        m_goType1.SetActive(type == 1);
        m_goType2.SetActive(type == 2);

        // Only the type 2 panel has a record to upload; with type 1, UploadData returns without
        // sending.
        m_bHasRecordToUpload = type == 2;

        m_txtScore.text = string.Format("你的分数:");
        m_txtScore2.text = string.Format("你的分数:");


        m_imgNumScore.SetNumber(Game.s_instance.Score, ref SpriteBank.s_instance.m_arrSpScore);
        m_imgNumScore2.SetNumber(Game.s_instance.Score, ref SpriteBank.s_instance.m_arrSpScore);
        m_imgNumScoreHighest.SetNumber(ScoreMgr.s_instance.GetRecord(), ref SpriteBank.s_instance.m_arrSpScore);
        m_txtHighest.text = string.Format("历史最高:");

        StartCoroutine(DoSetup());
    }

    void LockInput(InputField input)
    {
        // Empty text is not saved, so a previously saved name is kept.
        if (input.text.Length > 0)
        {
            Debug.Log("Text has been entered");
            PlayerPrefs.SetString("name", input.text);
        }
        else if (input.text.Length == 0)
        {
            Debug.Log("Main Input Empty");
        }
    }

    bool m_bHasUpload;
    bool m_bHasRecordToUpload;

    /// <summary>
    /// Both flags must pass, so this sends at most once per Setup and only for type 2. The uploaded
    /// score is the all-time record from ScoreMgr, not this run's score. The name falls back to the
    /// input text when none is saved.
    /// </summary>
    void UploadData()
    {
        if (m_bHasUpload)
        {
            return;
        }

        if (m_bHasRecordToUpload == false)
        {
            return;
        }

        var score = ScoreMgr.s_instance.GetRecord();
        string name = PlayerPrefs.GetString("name", m_input.text);

        UIRank.SaveScore(name, score + string.Empty);

        m_bHasRecordToUpload = false;
        m_bHasUpload = true;
    }

    public void HandleScoreReported(bool success)
    {
        Debug.Log("*** HandleScoreReported: success = " + success);
    }

    void OnApplicationQuit()
    {
        UploadData();
    }

    public GameObject m_goTxtName;
    public Text m_txtShareTip;

    public Image m_imgBg;
    public Image m_imgGameOver;

    public static int s_type;

    public GameObject m_btnHome;
    public GameObject m_btnRetry;
    public GameObject m_btnCar;

    public InputField m_input;

    public UIImageNumber m_imgNumScore;
    public UIImageNumber m_imgNumScore2;
    public UIImageNumber m_imgNumScoreHighest;

    public Text m_txtScore;
    public Text m_txtScore2;
    public Text m_txtHighest;

    public GameObject m_goType1;
    public GameObject m_goType2;

    public static UIGameOver s_instance;

    public GameObject m_btnShare;

    IEnumerator DoShare()
    {
        // Game time is slowed almost to a stop, and the share starts only after the current frame
        // has finished rendering.
        Time.timeScale = 0.001f;
        yield return new WaitForEndOfFrame();

        StartCoroutine(ShareMgr.s_instance.ShareWithDefaultImg("分享通过", "《漂移狂人》", string.Format("我在《漂移狂人》过了{0}个弯~不服来战!", ScoreMgr.s_instance.GetRecord())));
    }

    #region 动画

    IEnumerator DoSetup()
    {
        yield return new WaitForFixedUpdate();
    }
    #endregion

}
