/*
 * Menu button linked to neighbours above and below, tracking whether the pause menu currently
 * focuses it.
 */
using UnityEngine;

public class MenuManagerButton : MonoBehaviour
{
    public MenuManagerButton up;
    public MenuManagerButton down;
    public bool hasFocus;
    public int btnIndex;

    void Update()
    {
        hasFocus = GameObject.Find("PauseMenuManager").GetComponent<PauseMenuManager>().focusedButton == this;
    }

    
}
