/*
 * Toggles a panel's "show" animator flag on each Click and forces it off with Hide, exposing the
 * current state through Show.
 */
using UnityEngine;

public class leaderBoard : MonoBehaviour
{
    public Animator panelAnimator;
    public GameObject parentRows;
    public GameObject[] rows;
    private bool show;

    public bool Show { get { return show; } }

    public void Click()
    {
        show = !show;
        panelAnimator.SetBool("show", show);
    }

    public void Hide()
    {
        show = false;
        panelAnimator.SetBool("show", show);
    }
}
