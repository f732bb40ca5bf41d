/*
 * Stand-in for the ad service's banner manager: there is no ad network here. It records whether the
 * banner shows, and logs each change.
 */
using UnityEngine;

public class ADSManager
{
    public bool m_IsShow = false;

    public void Init()
    {
        Debug.Log("ads: init");
    }

    public void Show()
    {
        m_IsShow = true;
        Debug.Log("ads: banner shown");
    }

    public void Hide()
    {
        m_IsShow = false;
        Debug.Log("ads: banner hidden");
    }
}
