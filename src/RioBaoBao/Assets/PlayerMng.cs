/*
 * Shows words above the player. Update counts a two-second timer down and clears the text when it
 * reaches zero, and each new call restarts the two seconds.
 */
using UnityEngine;

public class PlayerMng : MonoBehaviour
{
    /// <summary>
    /// 玩家头顶的文字
    /// </summary>
    public TextMesh textMesh;
    private float textTimer;

    void Update()
    {
        if (textTimer > 0)
        {
            textTimer -= Time.deltaTime;
            if (textTimer <= 0)
            {
                textMesh.text = "";
            }
        }
    }

    /// <summary>
    /// 在玩家头顶显示文字，约两秒后消失
    /// </summary>
    public void DisplayTextMesh(string words)
    {
        textMesh.text = words;
        textTimer = 2.0f;
    }
}
