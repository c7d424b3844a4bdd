using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// The player: F swings the sword for a moment, a bomb throws it up and back, and Die stops it for
/// good.
/// </summary>
public class PersonajeController : MonoBehaviour
{
    public int attackTime = 500;
    public Vector2 explosionForce = new Vector2(5, 8);
    private Rigidbody2D rb;
    private Animator animator;
    private bool died;

    // Read by FinnSword: the sword only kills during a swing.
    public bool Attacking { get; private set; }

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F) && !Attacking && !died)
        {
            Atacar();
        }
    }

    async void Atacar()
    {
        Attacking = true;
        animator.SetBool("attack", true);

        await Task.Delay(attackTime);

        Attacking = false;
        animator.SetBool("attack", false);
    }

    public void Die()
    {
        died = true;
        Attacking = false;
        rb.velocity = Vector2.zero;
    }

    /// <summary>
    /// Throws the player up and away from where it faces; a positive x scale faces right.
    /// </summary>
    public void ExplosionMovement()
    {
        float back = transform.localScale.x < 0 ? 1 : -1;
        rb.AddForce(new Vector2(back * explosionForce.x, explosionForce.y), ForceMode2D.Impulse);
    }
}
