/*
 * A snake enemy whose collisions split on the first contact's normal: a y of exactly -1 plays its
 * death animation and removes it, while any other contact from the player costs a life and plays
 * animation 1 for 350 ms.
 */
using System.Threading.Tasks;
using UnityEngine;

public class Snake : MonoBehaviour
{
    private Animator animator;
    private BoxCollider2D boxCollider2D;
    private Rigidbody2D rigidbody2D;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        boxCollider2D = GetComponent<BoxCollider2D>();
        rigidbody2D = GetComponent<Rigidbody2D>();
    }

    private async void OnCollisionEnter2D(Collision2D collision)
    {
        // Checked before the tag, so any body meeting it at that normal kills it; because the test
        // is exact equality, slanted contacts fall to the other branch.
        if (collision.GetContact(0).normal.y == -1)
        {
            animator.SetInteger("Animation", 2);

            rigidbody2D.isKinematic = true;

            boxCollider2D.enabled = false;

            await Task.Delay(2000);

            Destroy(gameObject);
        }
        else if(collision.gameObject.CompareTag("Player"))
        {
            GameManager.Instance.PerderVida();

            animator.SetInteger("Animation", 1);

            await Task.Delay(350);

            animator.SetInteger("Animation", 0);
        }
    }
}
