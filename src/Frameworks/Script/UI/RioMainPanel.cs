/*
 * Shows or hides the whole panel by toggling its GameObject.
 */
using UnityEngine;

public class RioMainPanel : MonoBehaviour
{
    public void Display()
    {
        gameObject.SetActive(true);
    }

    public void InDisplay()
    {
        gameObject.SetActive(false);
    }
}
