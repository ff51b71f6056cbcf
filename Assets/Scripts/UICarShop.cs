/*
 * Car shop screen where the player scrolls a horizontal row of cars, sees the centred car's name
 * and price, and either buys it or plays with it. OnShow builds the car views once, recolours them
 * by ownership and force-selects the car stored in CarInventory. After that, Update calls
 * CheckSelect each frame, which turns the list root's scroll offset into a car index and hands it
 * to OnSelect. OnSelect snaps the row to that car, tweens positions and scales, and switches
 * between the play, buy and not-enough-money controls. Buying and Game Center login can start a
 * data sync whose completion calls OnShow again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Mogo.Util;

public class UICarShop : UIUnit
{

    void Start()
    {
        UIListener.Get(m_btnHome).onClick = OnClickHome;
        UIListener.Get(m_btnOnPlay).onClick = OnClickPlay;
        UIListener.Get(m_btnOnBuy).onClick = OnClickBuy;
        UIListener.Get(m_btnCashBuy).onClick = OnClickCashBuy;
        // Keeps the money label current whenever money changes.
        EventDispatcher.AddEventListener<int>(UIEvent.MoneyChange, OnMoneyChange);

        m_btnCashBuy.gameObject.SetActive(false);
        m_btnGameCenter.gameObject.SetActive(false);
    }

    void OnMoneyChange(int money)
    {
        m_txtMoney.text = money.ToString();
    }

    void OnClickCashBuy(GameObject go)
    {

    }

    void OnPayDone(string obj)
    {
        Game.s_instance.AddMoney(2000);
    }

    void OnClickBuy(GameObject go)
    {
        var carItem = StaticData.s_instance.m_dicCarItem[m_curIndex];

        // A car whose price equals the player's money can be bought.
        if (carItem.price <= Game.s_instance.Money)
        {
            Game.s_instance.BuyCar(this.m_curIndex);
            CarInventory.s_instance.CurrentSelectIndex = this.m_curIndex;

            AudioManager.s_instance.PlaySoundForbid(6, 1.0f);
            if (UnityEngine.Social.localUser.authenticated)
            {
                // When the sync finishes, OnShow runs again to redraw with the synced data; it is
                // also called right below, so the screen updates without waiting.
                DataSync.s_instance.m_actOnSyncDone = OnShow;
                DataSync.s_instance.SyncData(UnityEngine.Social.localUser.id);
            }
            OnShow();

            // These effects must come after OnShow, because OnShow's CreateCarList switches every
            // shine off and its forced OnSelect restarts the scale tween.
            var goShine = m_listCar[m_curIndex].m_goShine;
            goShine.GetComponent<UITweenScale>().Play(Vector3.zero, Vector3.one * 1.1f);

            // Restarts the bought car's scale from zero so it grows back in.
            m_listCar[m_curIndex].m_ts.Play(Vector3.zero, m_selectScale);
            goShine.SetActive(true);
        }
    }

    void OnClickPlay(GameObject go)
    {
        // The chosen car is stored before Retry so the next run uses it.
        CarInventory.s_instance.CurrentSelectIndex = m_curIndex;

        Game.s_instance.Retry();
    }

    void OnClickHome(GameObject go)
    {
        UIMgr.s_instance.ShowPreUI();
    }

    #region 滑动选车
    /// <summary>
    /// Horizontal distance between neighbouring cars, used for layout, snapping and the index maths
    /// in CheckSelect.
    /// </summary>
    public int m_carGap = 380;

    /// <summary>
    /// How close to a car's slot, on either side, the scroll must be for that car to be picked.
    /// </summary>
    public int m_selectRange = 50;
    public Vector3 m_normalScale = new Vector3(0.7f, 0.7f, 1.0f);
    public Vector3 m_selectScale = new Vector3(1.2f, 1.2f, 1.0f);

    /// <summary>
    /// Starts at -1 so no car counts as already selected.
    /// </summary>
    int m_curIndex = -1;

    void Update()
    {
        // m_actUpdate is invoked every frame, even while the screen is hidden; only selection
        // tracking waits for the screen to be showing.
        m_actUpdate();

        if (BIsShowing == false)
        {
            return;
        }

        CheckSelect();
    }

    /// <summary>
    /// Example with gap 380 and range 50: list x of -800 gives cur 800, index 2 and remainder 40,
    /// so car 2 is picked. cur 740 gives index 1 and remainder 360, above 330, so car 2 again. cur
    /// 600 leaves remainder 220 and picks nothing, so the previous car stays. Dragging past the
    /// start, cur -20 truncates to index 0 with remainder -20, which picks car 0.
    /// </summary>
    void CheckSelect()
    {
        var cur = m_listRoot.anchoredPosition.x * -1;

        var index = (int)(cur / m_carGap);
        var rg = cur % m_carGap;

        if (rg < m_selectRange)
        {
            OnSelect(index);
        }
        else if (rg > (m_carGap - m_selectRange))
        {
            OnSelect(index + 1);
        }
    }

    void OnSelect(int index, bool bIsForce = false)
    {
        // Because OnSelect snaps the row, later frames keep finding the same index and return
        // here; bIsForce bypasses this check for refreshes.
        if (m_curIndex == index && bIsForce == false)
        {
            return;
        }

        // Indexes past the last car or below zero are ignored, so overscrolling past either end
        // keeps the current car.
        if (StaticData.s_instance.m_dicCarItem.ContainsKey(index) == false)
        {
            return;
        }

        Debug.Log("onSelect:" + index);
        m_curIndex = index;

        // List position i is treated as car key i, matching the layout CreateCarList builds.
        for (int i = 0; i < m_listCar.Count; i++)
        {
            if (i == index)
            {
                // Only the selected car leaves the scrolling root, so it tweens to the view's
                // origin instead of moving with the row.
                m_listCar[i].transform.SetParent(m_srollView.transform);

                m_listCar[i].m_tp.Play(Vector2.zero);
                m_listCar[i].m_ts.Play(m_selectScale);
            }
            else
            {
                m_listCar[i].transform.SetParent(m_listRoot);
                m_listCar[i].m_tp.Play(new Vector2(i * m_carGap, 0));
                m_listCar[i].m_ts.Play(m_normalScale);
            }
        }

        var carItem = StaticData.s_instance.m_dicCarItem[m_curIndex];
        var bIsOpen = CarInventory.s_instance.HasOpen(carItem.index);

        m_txtCarName.text = carItem.name;

        // Free and owned cars show only the play button. Otherwise the price goes to the buy label
        // or, when money is short, to the not-enough-money panel.
        if (carItem.price <= 0 || bIsOpen == true)
        {
            m_btnOnBuy.SetActive(false);
            m_goNoMoney.SetActive(false);
            m_btnOnPlay.SetActive(true);
        }
        else
        {
            m_btnOnPlay.SetActive(false);
            if (Game.s_instance.Money < carItem.price)
            {
                m_btnOnBuy.SetActive(false);
                m_goNoMoney.SetActive(true);
                m_txtNoMoney.text = carItem.price.ToString();
            }
            else
            {
                m_btnOnBuy.SetActive(true);
                m_goNoMoney.SetActive(false);
                m_txtCost.text = carItem.price.ToString();
            }
        }

        // Snaps the row so the selected car sits exactly on a gap boundary; for example, index 3
        // puts x at -1140.
        m_listRoot.anchoredPosition = new Vector2(-1 * m_carGap * m_curIndex, 0);

        AudioManager.s_instance.PlaySound(5, 0.1f);
    }
	#endregion


    protected override void OnShow()
    {
        m_txtMoney.text = Game.s_instance.Money.ToString();

        CreateCarList();

        m_curIndex = CarInventory.s_instance.CurrentSelectIndex;
        // Force is needed because m_curIndex already equals the stored index here, yet the buttons
        // and labels still need refreshing.
        OnSelect(m_curIndex, true);

        MyAd.s_instance.SetAdmobVisible(false);

		SetupGameCenter ();
           
    }

	void SetupGameCenter()
	{
		// Once signed in, the button is grey and does nothing. Otherwise a click signs in and, on
		// success, syncs and redraws through OnShow.
		if (UnityEngine.Social.localUser.authenticated) 
		{
			m_imgGc.color = UnityEngine.Color.gray;
			UIListener.Get(m_btnGameCenter).onClick = delegate(GameObject go){
				return;
			};
		}
		else
		{
			m_imgGc.color = UnityEngine.Color.white;
			UIListener.Get(m_btnGameCenter).onClick = delegate(GameObject go){
				UnityEngine.Social.localUser.Authenticate(delegate(bool b){
					if(b)
					{
						DataSync.s_instance.m_actOnSyncDone = OnShow;
						DataSync.s_instance.SyncData(UnityEngine.Social.localUser.id);
					}
				});
			};
		}
		// A sync state outside these four cases leaves the tip text unchanged.
		switch (DataSync.s_instance.State) {
		case EDataSyncState.Done:
			m_txtLoginTip.text = "(已同步)";
			break;
		case EDataSyncState.Not:
			m_txtLoginTip.text = "(登陆GameCenter以同步数据)";
			break;
		case EDataSyncState.Syncing:
			m_txtLoginTip.text = "(同步中...)";
			break;
		case EDataSyncState.Fail:
			m_txtLoginTip.text = "(同步失败)";
			break;
		}

	}

	[SerializeField]
    List<UICarItem> m_listCar;
    void CreateCarList()
    {
        int count = StaticData.s_instance.m_dicCarItem.Count;

        // Car views are instantiated only on the first show; later calls just recolour them.
        if (m_listCar == null)
        {
            m_listCar = new List<UICarItem>();
            foreach (var item in StaticData.s_instance.m_dicCarItem.Values)
            {
                var car = GameObject.Instantiate<UICarItem>(m_goCarPrefab);
                car.m_img.sprite = item.GetSp();

                car.transform.SetParent(m_listRoot);
                // Cars are laid out left to right by their index, one gap apart.
                car.m_rt.anchoredPosition = new Vector2(item.index * m_carGap, 0);
                car.transform.localScale = m_normalScale;

                m_listCar.Add(car);
            }

            // The scroll limit puts the last car at the origin; for example, five cars give -1520.
            m_srollView.m_posEnd = new Vector2(-1 * (count - 1) * m_carGap, 0);
        }

        for (int i = 0; i < m_listCar.Count; i++)
        {
            // Locked cars are drawn black. Shines are reset on every call, so only a fresh
            // purchase shows one.
            if (CarInventory.s_instance.HasOpen(i))
            {
                m_listCar[i].m_img.color = StaticData.s_instance.m_dicCarItem[i].color;
            }
            else
            {
                m_listCar[i].m_img.color = Color.black;
            }

            m_listCar[i].m_goShine.SetActive(false);
        }
    }

    [SerializeField]
    public GameObject m_btnCashBuy;

    public Text m_txtCarName;

    public GameObject m_goNoMoney;
    public Text m_txtNoMoney;

    public UIImageNumber m_imgGoldNum;
    public MoScrollView m_srollView;
    public UICarItem m_goCarPrefab;
    public RectTransform m_listRoot;

    public Text m_txtLoginTip;
    public Image m_imgGc;

    public GameObject m_btnGameCenter;
    public GameObject m_btnHome;
    public GameObject m_btnOnPlay;
    public GameObject m_btnOnBuy;

    public Text m_txtCost;
    public Text m_txtUnlock;
    public Text m_txtMoney;
}
