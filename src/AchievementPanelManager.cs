/*
 * Raises the animator's "show" flag, then clears it three seconds later, so the panel animates in
 * and back out.
 */
using System.Threading.Tasks;
using UnityEngine;

public class AchievementPanelManager : MonoBehaviour
{
    /// <summary>
    /// Never assigned, so it stays null.
    /// </summary>
    public static AchievementPanelManager Instance { get; private set; }

    public Animator animator;

    public async void ShowPanel()
    {
        animator.SetBool("show", true);

        await Task.Delay(3000);

        animator.SetBool("show", false);
    }
}
