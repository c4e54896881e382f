/*
 * Lets any caller raise the static OnReturnToMenu event; nothing happens without subscribers.
 */
using UnityEngine;

public class UIEvents : MonoBehaviour
{
    public delegate void ReturnToMenu();

    public static event ReturnToMenu OnReturnToMenu;

    public void CallReturnToMenuEvent()
    {
        if (OnReturnToMenu != null) OnReturnToMenu();
    }
}
