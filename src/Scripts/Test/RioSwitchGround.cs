/*
 * Switches this object's layer between 0 and 14 each physics step, based on the player's height
 * relative to it.
 */
using UnityEngine;

public class RioSwitchGround : MonoBehaviour
{
    private Player player;
    void Start()
    {
        player = GameController.Instance.player;
    }

    void FixedUpdate()
    {
        // At y 2, it switches to layer 0 once the player reaches 3.108 and back to 14 at or below
        // 2.
        if (player.transform.position.y>=transform.position.y+ 1.108f)
        {
            this.gameObject.layer = 0;
        }
        if (player.transform.position.y<=transform.position.y&&this.gameObject.layer==0)
        {
            this.gameObject.layer = 14;
        }
    }
}
