// The start: builds the scene that Unity would load, then plays it from lines on standard input.
//   KEY N   holds that KeyCode (RightArrow, LeftArrow, Space, DownArrow, Escape) for N frames
//   wait N  runs N frames
//   word    presses that UI button (the method of that name on the Canvas and its panels), then one frame
using System;
using UnityEngine;
using UnityEngine.UI;

GameController game = RioScene.Build();
CatRioUIManager ui = game.canvas.GetComponent<CatRioUIManager>();
MonoBehaviour[] buttons = { ui, ui.rioMainPanel, ui.rioGamePanel };
bool quit = false;
// Escape or a quit button sets this flag; the loop checks it only before reading the next line.
Application.quitting += () => quit = true;
// One frame before the first print, so the opening line shows the scene after its start-up frame.
Host.Run(1);
Print();
string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    KeyCode key;
    if (words.Length == 0)
    {
        continue;
    }
    if (words.Length == 2 && Enum.TryParse(words[0], out key))
    {
        Host.Press(key);
        Host.Run(int.Parse(words[1]));
        Host.Release(key);
    }
    else if (words[0] == "wait")
    {
        Host.Run(int.Parse(words[1]));
    }
    else
    {
        // Buttons are searched in array order, so a name that is public on the manager wins over a
        // panel; an unknown word is sent to the Canvas object.
        MonoBehaviour button = Array.Find(buttons, b => b.GetType().GetMethod(words[0]) != null);
        (button != null ? button.gameObject : ui.gameObject).SendMessage(words[0]);
        Host.Run(1);
    }
    Print();
}

void Print()
{
    RioGamePanel panel = ui.rioGamePanel;
    string finish = panel.finishPanel.gameObject.activeSelf ? panel.finishPanel.Find("Panel/Txt").GetComponent<Text>().text.Replace("\n", "") : "";
    Console.WriteLine("> 玩家 " + game.player.transform.position + " 「" + game.player.playerMng.textMesh.text + "」 生命 " + game.LifeNum + " 金币 " + game.Coin
        + " | HUD 生命 " + panel.lifeTxt.text + " 计时 " + (panel.timerTxt.gameObject.activeSelf ? panel.timerTxt.text : "-")
        + " " + panel.playPanel.Find("CoinTxt").GetComponent<Text>().text + " 进度 " + panel.playPanel.Find("SliderImg").GetComponent<RectTransform>().sizeDelta.x
        + (finish != "" ? " | 结算 " + finish : ""));
}
