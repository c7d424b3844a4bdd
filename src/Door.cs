/*
 * A door the player opens with E from inside its trigger, while it is still shut. Opening spends
 * one key from GameManager, plays the success clip, runs the open animation and turns the door's
 * solid collider into a trigger so the player can pass. With no keys, only the fail clip plays.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    public Animator keyHelp;
    public Animator doorSpriteAnimator;
    public BoxCollider2D doorSpriteBoxCollider;
    public AudioClip doorFail;
    public AudioClip doorSuccess;
    public AudioSource audioSource;
    private bool insideCollider, doorOpened;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.E) && insideCollider && !doorOpened)
        {
            // Cleared so that after a failed attempt the player must leave and re-enter the
            // trigger before E works again.
            insideCollider = false;
            OpenDoor();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            if (!doorOpened)
            {
                keyHelp.SetBool("show", true);
                insideCollider = true;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            keyHelp.SetBool("show", false);
            insideCollider = false;
        }
    }

    private void OpenDoor()
    {
        if (GameManager.Instance.LlavesRecogidas > 0)
        {
            GameManager.Instance.RestarLlave();
            audioSource.PlayOneShot(doorSuccess);
            doorSpriteAnimator.SetBool("open", true);
            doorSpriteBoxCollider.isTrigger = true;
            doorOpened = true;
            keyHelp.SetBool("show", false);
        }
        else
        {
            audioSource.PlayOneShot(doorFail);
        }
    }
}
