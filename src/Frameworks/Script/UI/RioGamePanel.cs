/*
 * Drives the in-level HUD together with its finish and pause overlays. Awake finds child widgets
 * by path under playPanel and finishPanel. It also subscribes UpdateLife and UpdateCoin to
 * GameController's life and coin events, so the labels refresh whenever those events are raised.
 * OnEnable refreshes both labels once and shows the banner. FinishPanel reports the static
 * usedLifeNum and getCoinNum counters and then resets them. Returning home goes through
 * CatRioUIManager's mask callbacks, which tear down the current level and swap in the main panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class RioGamePanel : MonoBehaviour
{
    public Text lifeTxt;
    public RectTransform finishPanel;
    public RectTransform playPanel;
    RectTransform pausePanel;
    RectTransform sliderRecttrans;
    Text finishTxt;
    Text coinTxt;

    Vector2 sliderPos;
    public Text timerTxt;
    float timer = 60.0f;

    public static int usedLifeNum;
    public static int getCoinNum;

    private void Awake()
    {
        // Find uses paths relative to playPanel, so renaming or moving these children makes Find
        // return null and Awake throw.
        pausePanel = playPanel.Find("PausePanel").GetComponent<RectTransform>();
        sliderRecttrans = playPanel.Find("SliderImg").GetComponent<RectTransform>();
        finishTxt = finishPanel.Find("Panel/Txt").GetComponent<Text>();
        coinTxt = playPanel.Find("CoinTxt").GetComponent<Text>();
        GameController.lifeAction += UpdateLife;
        GameController.coinAction += UpdateCoin;
    }


    private void OnEnable()
    {
        // The countdown restarts at 60 seconds every time the panel is enabled.
        this.timer = 60;
        UpdateLife();
        UpdateCoin();
        RioAdsManager.Instance.ShowBanner();
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Keeps the bar's height and sets only its width, which is 447 units at full progress; a
        // sliderMapPercent of 0.5 gives a width of 223.5.
        sliderPos.y = sliderRecttrans.sizeDelta.y;
        sliderPos.x = 447.0f * FollowCamera.sliderMapPercent;
        sliderRecttrans.sizeDelta = sliderPos;
    }

    public void InDisplay()
    {
        gameObject.SetActive(false);
    }

    public void DisplayButPlayPanel()
    {
        playPanel.gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    public void Display()
    {
        playPanel.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }

    public void UpdateLife()
    {
        lifeTxt.text = GameController.Instance.LifeNum.ToString();
    }

    public void UpdateCoin()
    {
        // Only the coin label checks for a missing GameController instance.
        if (GameController.Instance != null)
            coinTxt.text = "<color=black>x</color> " + GameController.Instance.Coin.ToString();
    }

    public void FinishPanel()
    {
        finishPanel.gameObject.SetActive(true);
        Debug.Log("结算---used Life :" + usedLifeNum + "---get coins :" + getCoinNum);
        finishTxt.text = "<color=#F48C0F><size=55>恭喜过关</size></color>" +
            "\n\n" + "共消耗了 " +
            usedLifeNum.ToString() + "生命，\n\n共获得了 " + getCoinNum.ToString() + "金币。";
        // The counters are static, so they are cleared once shown and the next level counts from
        // zero.
        usedLifeNum = 0;
        getCoinNum = 0;
        RioAdsManager.Instance.ShowInsert();
        RioAdsManager.Instance.ActiveHuTui();
        RioAdsManager.Instance.EnableCommentPanel();
    }

    public void ContinueBtnClick()
    {
        RioAdsManager.Instance.CloseHuTui();
        finishPanel.gameObject.SetActive(false);
        CatRioUIManager.Instance.NextLevel();
        RioAdsManager.Event("continue");
    }

    public void ComeBackMainPanelClick()
    {

        RioAdsManager.Instance.CloseHuTui();
        finishPanel.gameObject.SetActive(false);
        // Three callbacks go to the mask. The first destroys the current level object if there is
        // one. The second disables camera following, parks the camera at the origin and swaps this
        // panel for the main panel. The third only logs.
        CatRioUIManager.Instance.DisplayMaskTOCallBack(() =>
        {
            if (GameController.Instance.currentLevelObj != null)
                Destroy(GameController.Instance.currentLevelObj);
        }, () =>
        {
            Debug.Log("方法2");
            GameController.Instance.followCamera.enabled = false;
            GameController.Instance.mainCamera.position = new Vector3(0, 0, -10);
            InDisplay();
            CatRioUIManager.Instance.rioMainPanel.Display();
        }, () =>
        {

            Debug.Log("方法3");
        });
        RioAdsManager.Event("return");
    }

    public void PauseBtnClick()
    {
        pausePanel.gameObject.SetActive(true);
        // A timeScale of 0 stops physics steps and scaled deltaTime until a resume path sets it
        // back to 1.
        Time.timeScale = 0.0f;
        RioAdsManager.Event("pause");
    }

    public void PauseContinueBtnClick()
    {
        Time.timeScale = 1.0f;
        pausePanel.gameObject.SetActive(false);
    }

    public void PauseHomeBtnClick()
    {
        // timeScale is global, so it is restored before leaving; otherwise the main panel would
        // run frozen.
        Time.timeScale = 1.0f;
        pausePanel.gameObject.SetActive(false);
        // Hides the player before the shared return-home path tears down the level.
        GameController.Instance.player.gameObject.SetActive(false);
        ComeBackMainPanelClick();
    }

}
