/*
 * A projectile that explodes on any collision: it freezes its rotation, snaps upright, plays the
 * explode animation and destroys itself half a second later.
 */
using System.Threading.Tasks;
using UnityEngine;

public class Misile : MonoBehaviour
{
    private Animator animator;
    private Rigidbody2D rb;


    private void Start()
    {
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Explote();
    }

    public async void Explote()
    {
        rb.freezeRotation = true;
        gameObject.transform.rotation = Quaternion.identity;

        animator.SetBool("explote", true);

        await Task.Delay(500);
        Destroy(gameObject);
    }
}
