/*
 * A ground enemy that chases the player horizontally within a patrol band. Each frame, unless it
 * is attacking or dead, it idles when it and the player are both beyond the same end of
 * minX..maxX. Otherwise it walks toward the player at Velocidad until within 1.3 units, flipping
 * its scale to face its motion. Touching the player costs a life and freezes it for 2.5 seconds
 * while the attack animation plays. Die stops it for good.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using UnityEngine;

public class Hyena : MonoBehaviour
{
    public float Velocidad;
    private GameObject Character;
    private Animator _animator;
    private Transform thisTransform;
    private Rigidbody2D rigidbody;
    private bool attacking;
    public float minX, maxX;

    private bool died;
    private BoxCollider2D boxCollider;

    public static Hyena Instance { get; private set; }

    void Start()
    {
        Character = GameObject.FindGameObjectWithTag("Player");
        _animator = gameObject.GetComponent<Animator>();
        thisTransform = gameObject.GetComponent<Transform>();
        rigidbody = gameObject.GetComponent<Rigidbody2D>();
        boxCollider = gameObject.GetComponent<BoxCollider2D>();
    }

    void Update()
    {
        if (!attacking)
        {
            if (!died)
            {
                // Example: with minX 0 and maxX 10, a hyena at 12 and a player at 15 stays idle;
                // with the player at 8, it walks back left.
                if ((thisTransform.position.x < minX && Character.transform.position.x < minX)
                 || (thisTransform.position.x > maxX && Character.transform.position.x > maxX))
                {
                    _animator.SetInteger("animation", 0);
                    rigidbody.velocity = new Vector2(0, rigidbody.velocity.y);
                    return;
                }


                // A 1.3-unit gap on each side: with the player at 5, it walks left only while past
                // 6.3 and right only while below 3.7.
                if (Character.transform.position.x + 1.3f < thisTransform.position.x)
                {
                    rigidbody.velocity = new Vector2(-1 * Velocidad, rigidbody.velocity.y);
                    _animator.SetInteger("animation", 2);
                    thisTransform.localScale = new Vector3(1, thisTransform.localScale.y, thisTransform.localScale.z);
                }
                else if (Character.transform.position.x - 1.3f > thisTransform.position.x)
                {
                    rigidbody.velocity = new Vector2(1 * Velocidad, rigidbody.velocity.y);
                    _animator.SetInteger("animation", 2);
                    thisTransform.localScale = new Vector3(-1, thisTransform.localScale.y, thisTransform.localScale.z);
                }
                else
                {
                    _animator.SetInteger("animation", 0);
                    rigidbody.velocity = new Vector2(0, rigidbody.velocity.y);
                }
            }
            else
            {
                rigidbody.velocity = new Vector2(0, rigidbody.velocity.y);
            }
        }
        else
        {
            rigidbody.velocity = new Vector2(0, rigidbody.velocity.y);
        }


    }

    async void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player") && died == false)
        {
            attacking = true;

            GameManager.Instance.PerderVida();

            _animator.SetInteger("animation", 0);
            _animator.SetInteger("animation", 1);

            await Task.Delay(500);

            _animator.SetInteger("animation", 0);

            await Task.Delay(2000);

            attacking = false;
        }
    }

    public void Die()
    {
        died = true;
        _animator.SetInteger("animation", 4);
        // With gravity off and the collider disabled, the body stops falling and colliding, and
        // Update only zeroes its horizontal speed.
        rigidbody.gravityScale = 0;
        boxCollider.enabled = false;
    }
}
