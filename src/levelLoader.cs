/*
 * Starts the fade-out on this object's animator when FadeOut is called.
 */
using UnityEngine;

public class levelLoader : MonoBehaviour
{
    private Animator animator;

    private void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void FadeOut()
    {
        animator.SetBool("fadeOut", true);
    }
}
