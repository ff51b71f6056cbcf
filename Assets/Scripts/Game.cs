/*
 * Runs the game as a single MonoBehaviour instance that survives scene loads. It holds the round
 * score and the money in sAntiHackInt fields and keeps play count, like and share flags in
 * PlayerPrefs. A round runs from DoStartGame through OnAddScore and OnEatGold to OnCrash, which
 * shows the game-over screen 0.5 seconds later. Its Update ticks TimerHeap, so timers queued by
 * other classes run on this object's frame. Money changes are saved and broadcast through
 * EventDispatcher.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using Mogo.Util;

public class Game : MonoBehaviour
{

	public int m_themeType;

	private string[] m_arrMapResName = new string[]{
		"MapRes/Grass",
		"MapRes/Desert",
		"MapRes/Snow",
		"MapRes/Night"
	};
	System.Collections.Generic.Dictionary<int, MapRes> m_dicMapRes = new System.Collections.Generic.Dictionary<int, MapRes>();

	/// <summary>
	/// On a missing key every resource in m_arrMapResName is instantiated and stored under indices
	/// 0 to 3. The first call therefore loads all four, and later calls only read the dictionary.
	/// </summary>
	public MapRes GetMapRes(int index)
	{
		if(!m_dicMapRes.ContainsKey(index))
		{
			for(int i=0; i<m_arrMapResName.Length; i++)
			{

				var resGo = Instantiate(Resources.Load(m_arrMapResName[i])) as GameObject;
				m_dicMapRes.Add(i, resGo.GetComponent<MapRes>());

		
			}
			
		}

		return 	m_dicMapRes[index];
	}

	public iCarItem CurrentCar
	{
		get
		{
			// Resolves the selected inventory index to its static car definition.
			return StaticData.s_instance.m_dicCarItem[CarInventory.s_instance.CurrentSelectIndex];
		}
	}

    sAntiHackInt m_ahMoney;
    private int m_money{
        get
        {
            return m_ahMoney.Int;
        }
        set
        {
            m_ahMoney.Int = value;
        }
    }

	/// <summary>
	/// Counts started rounds. Every read and write goes straight to PlayerPrefs under "GameTime".
	/// </summary>
	public int m_startGameTime{
		get
		{
			return PlayerPrefs.GetInt("GameTime", 0);
		}
		set
        {
            PlayerPrefs.SetInt("GameTime", value);
        }
	}

	bool m_bShowHelp
	{
		get{
			// Help is shown while the count is 0 to 4, so during the first five rounds.
			return m_startGameTime < 5;
		}
	}


    public int Money
    {
        get {
            return m_money;
        }
    }

    static Game m_instance;
    public static Game s_instance
    {
        get
        {
            return m_instance;
        }
    }

    private bool m_bHasLike{
        get
        {
            return PlayerPrefs.GetInt("HasLike", 0) != 0;
        }

        set
        {
            PlayerPrefs.SetInt("HasLike", value ? 1 : 0);
        }
    }
	int m_likeDay = -1;

	/// <summary>
	/// True only when the flag is set and the stored day of month equals today's. For example,
	/// shown on day 3, it reads true for the rest of day 3 and false on day 4. The stored day is
	/// cached in m_likeDay after the first read.
	/// </summary>
	private bool m_hasShowLike
	{
		get{
			var day = DateTime.Now.Day;
			if(m_likeDay < 0)
			{
				m_likeDay = PlayerPrefs.GetInt("ShowLikeDay", 0);
			}
			var has = PlayerPrefs.GetInt("HasShowLike", 0);
			return  has != 0 && m_likeDay == day;
		}

		set{
			PlayerPrefs.SetInt("HasShowLike", value?1:0);
			m_likeDay = DateTime.Now.Day;
			PlayerPrefs.SetInt("ShowLikeDay", m_likeDay);
		}
	}

    private bool m_bNeedShowLike
    {
        get
        {
            Debug.Log("m_starGameTime:" + m_startGameTime);
            Debug.Log("m_score:" + m_score);
            Debug.Log("m_hasLike:" + m_hasShowLike);

            // Example: 41 rounds, score 0, not shown today and never liked gives true. A score of
            // 10 or more qualifies on its own.
            return (m_startGameTime > 40 || m_score >= 10) && !m_hasShowLike && !m_bHasLike;
        }
    }

    public void ReStart()
    {
    }

    void Awake()
    {
        // A later instance destroys its own GameObject and leaves the existing singleton
        // untouched.
        if (m_instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        m_score = 0;
        m_instance = this;
        m_isDone = false;
        InitMoney();

		// GuideMgr reads Game.s_instance.m_startGameTime, so m_instance must be set before this
		// call.
		GuideMgr.Init();
		if(GuideMgr.s_instance.NeedGuide)
		{
			m_themeType = 0;
		}
		else
		{
			// The integer Random.Range excludes its upper bound, giving 0 to 3, one value per map
			// resource.
			m_themeType = UnityEngine.Random.Range(0,4);
		}

		// Preloads all map resources now, since any missing key loads every entry.
		GetMapRes(0);

        Application.targetFrameRate = 60;
        DontDestroyOnLoad(gameObject);

    }

	public void AddPlayTime()
	{
		m_startGameTime += 1;
	}

	void Start()
	{
		UIMgr.s_instance.Show("Menu", true);
        MyAd.s_instance.ShowSplashAd();
	}

	public void Retry()
	{
		if(m_bShowHelp)
		{
			UIMgr.s_instance.Show("Help", true);
		}
		else
		{
			DoStartGame();
		}
	}

	public void GotoComment()
	{
        string url =  string.Format("itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id={0}","YOUR_APP_ID");
		url = "https://appsto.re/cn/YOUR_APP_LINK";
		Application.OpenURL(url);
	}

    public void ShowLike()
    {
        Debug.Log("showLike");
        PlatformUtil.s_instance.ShowAlert("有奖励", "喜欢我们游戏吗？评论领取300金币哦！","评一下", "狠心拒绝", OnClickLike);
        // Marks the prompt as shown for today straight after opening it, so ShowGameOver does not
        // open it again that day.
        m_hasShowLike = true;
    }

    public void OnClickLike()
    {

        GotoComment();
        PlatformUtil.s_instance.ShowAlert("奖励", "获得300金币！","确定", string.Empty, null);
        AddMoney(300);
        // Once set, m_bNeedShowLike is false for good, so the 300-coin reward is granted through
        // this path only once.
        m_bHasLike = true;
    }

    public void DoStartGame()
    {
        // The score is reset and the play count increased before the scene loads. Any existing car
        // is destroyed first.
        m_score = 0;
		AddPlayTime();
        m_isDone = false;
        UIMgr.s_instance.Show("InGame", true);
        if (Car.s_car != null)
        {
            Destroy(Car.s_car.gameObject);
        }
        Application.LoadLevel("Main");
        Time.timeScale = 1;
    }
	public void Share()
	{
		Debug.Log("share");
	}

    public void OnCrash()
    {
        CarControl.s_isTurning = false;
        m_isDone = true;
        Invoke("ShowGameOver", 0.5f);
        Time.timeScale = 1;
    }
    public void ShowGameOver()
    {
		// An interstitial is shown on every seventh round: counts 7, 14, 21. A count of 0 is
		// excluded.
		if(m_startGameTime != 0 && m_startGameTime % 7 == 0)
        {
            MyAd.s_instance.ShowInsetAd();
        }

        // CheckNewRecord also stores the score when it is higher, so it should run once per round.
        // Type 2 marks a new record and 1 a normal end.
        if (ScoreMgr.s_instance.CheckNewRecord(m_score))
        {
            UIGameOver.s_type = 2;
        }
        else
        {
            UIGameOver.s_type = 1;
        }


        UIMgr.s_instance.Show("GameOver", false);
        if(GuideMgr.s_instance.NeedGuide)
		{
			m_themeType = 0;
		}
		else
		{
			m_themeType = UnityEngine.Random.Range(0,4);
		}
		if (m_bNeedShowLike)
		{
			ShowLike();
		}
		// Reset only after m_bNeedShowLike has been read, because that check depends on the
		// round's score.
		m_score = 0;

	}

    public void LoadMenu()
    {
        UIMgr.s_instance.Show("Menu", true);
        Application.LoadLevel("Menu");
    }

    private sAntiHackInt m_ahScore;
    public bool m_isDone;
    public void OnEatGold(Gold g)
    {
        AddMoney(g.m_goldNum);
        UIScoreMgr.s_instance.UpdateMoney();
        MapMgr.s_instance.OnGoldEat(g);
        AudioManager.s_instance.PlaySoundForbid(AudioManager.EAudioId.EAT_GOLD,0.4f);
    }

    public void OnAddScore()
    {
        m_score += 1;
        UIScoreMgr.s_instance.SetupScore(m_score);
        // The car speeds up at scores 5, 10, 15 and so on.
        if(m_score % 5 == 0)
        {
            Car.s_car.SpeedUP();
        }
    }

    void Update()
    {
        TimerHeap.Tick();
    }


    public void AddMoney(int money)
    {
        // Negative amounts deduct, as BuyCar does. Every change is persisted and announced with
        // the new total.
        m_money += money;
        SaveMoney(m_money);
    }

    public void SaveMoney(int money)
    {
        PlayerPrefs.SetInt("money", money);
        EventDispatcher.TriggerEvent<int>(UIEvent.MoneyChange, money);
    }

    private int m_score {
        get
        {
            return m_ahScore.Int;
        }
        set
        {
            m_ahScore.Int = value;
        }
    }

    public bool BHasShare
    {
        get {
            return PlayerPrefs.GetInt("hasShare", 0) != 0;
        }
        set
        {
            PlayerPrefs.SetInt("hasShare", value ? 1 :0);
        }
    }

    public int Score
    {
        get {
            return m_score;
        }
    }

    public void InitMoney()
    {
        m_money = PlayerPrefs.GetInt("money", 0);
    }
    public void LoadUICar()
    {
        UIMgr.s_instance.Show("CarShop", true);
    }

    public void BuyCar(int index)
    {
        var car = StaticData.s_instance.m_dicCarItem[index];
        // The price goes through AddMoney, so the deduction is saved and broadcast before the car
        // is added.
        AddMoney(-car.price);
        CarInventory.s_instance.AddCar(car.index);
    }

    /// <summary>
    /// These static helpers change only PlayerPrefs; the in-memory m_money changes only when
    /// InitMoney runs again.
    /// </summary>
    public static void ResetMoney()
    {
        PlayerPrefs.SetInt("money", 0);
    }
    public static void MoneyFull()
    {
        PlayerPrefs.SetInt("money", 66666);
    }
}
