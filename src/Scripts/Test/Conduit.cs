/*
 * While the player touches this pipe, it registers itself as GameController's conduit and shows
 * the down button. TriggerConduit removes player control and, once the mask covers the screen,
 * re-inits the player at its second child's position.
 */
using UnityEngine;

public class Conduit : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            GameController.Instance.conduit = this;
            GameController.Instance.DisplayDownButton(true);
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            GameController.Instance.DisplayDownButton(false);
        }
    }

    /// <summary>
    /// 进入管道，从出口出来
    /// </summary>
    public void TriggerConduit()
    {
        Player player = GameController.Instance.player;
        player.isControl = false;
        CatRioUIManager.Instance.DisplayMaskTOCallBack(null, () =>
        {
            player.InitPlayer(transform.GetChild(1).position);
        });
    }
}
