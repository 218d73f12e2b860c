/*
 * Drives the main and game panels, a full-screen mask and a countdown that restores lives. While
 * the countdown runs, Update lowers Timer each frame, prints its whole seconds on the game panel
 * and, at zero, restarts it at 60 and adds one life to GameController. Screen changes run behind
 * the mask coroutine, with 0.3 s before the swap and 0.3 s after it.
 */
using System;
using System.Collections;
using UnityEngine;

public class CatRioUIManager : MonoBehaviour
{
    public static CatRioUIManager Instance;
    public RioMainPanel rioMainPanel;
    public RioGamePanel rioGamePanel;
    /// <summary>
    /// 全屏遮罩
    /// </summary>
    public GameObject mask;
    /// <summary>
    /// 恢复一条生命的倒计时
    /// </summary>
    [HideInInspector]
    public float Timer;
    private bool isTimer;

    private void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (!isTimer)
        {
            return;
        }
        Timer -= Time.deltaTime;
        // The cast truncates, so a Timer of 59.9 shows as 59.
        rioGamePanel.timerTxt.text = ((int)Timer).ToString();
        if (Timer <= 0)
        {
            Timer = 60;
            GameController.Instance.LifeNum++;
        }
    }

    /// <summary>
    /// 初始化计时器
    /// </summary>
    public void TimerInit()
    {
        // With Timer at 0, turning the countdown on grants a life on its first running frame and
        // then restarts it at 60.
        Timer = 0;
        TimerActive(false);
    }

    /// <summary>
    /// 显示并开始计时，或隐藏并停止
    /// </summary>
    public void TimerActive(bool active)
    {
        isTimer = active;
        rioGamePanel.timerTxt.gameObject.SetActive(active);
    }

    /// <summary>
    /// 进入下一关
    /// </summary>
    public void NextLevel()
    {
        DisplayMaskTOCallBack(null, () =>
        {
            rioMainPanel.InDisplay();
            rioGamePanel.Display();
            GameController.Instance.followCamera.enabled = true;
            GameController.Instance.NextLevel();
        });
    }

    /// <summary>
    /// 显示遮罩：显示时调用first，遮住屏幕时调用second，遮罩消失后调用third
    /// </summary>
    public void DisplayMaskTOCallBack(Action first, Action second, Action third = null)
    {
        StartCoroutine(MaskProcess(first, second, third));
    }

    IEnumerator MaskProcess(Action first, Action second, Action third)
    {
        mask.SetActive(true);
        if (first != null) first();
        yield return new WaitForSeconds(0.3f);
        if (second != null) second();
        yield return new WaitForSeconds(0.3f);
        mask.SetActive(false);
        if (third != null) third();
    }
}
