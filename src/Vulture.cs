/*
 * A flying enemy that patrols between minX and maxX and drops missiles on a random timer. Update
 * reverses direction once the vulture passes either bound, resets its horizontal speed every frame
 * and mirrors the sprite to match. TirarBomba, started once in Start, spawns a missile at the
 * vulture with its current velocity and a spin that matches its facing, then waits and calls
 * itself again.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

public class Vulture : MonoBehaviour
{
    public float velocity = 5;
    private bool directionLeft = true;
    public float minX, maxX;
    private Rigidbody2D rb;
    /// <summary>
    /// Millisecond bounds for Random.Next, whose upper bound is exclusive, so 500 and 2001 give
    /// delays from 500 to 2000.
    /// </summary>
    public int minIntervalBomb = 500; public int maxIntervalBomb = 2001;
    public GameObject misilePrefab;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();

        rb.velocity = new Vector2(-velocity, rb.velocity.y);

        TirarBomba();
    }

    private void Update()
    {
        if (this.gameObject.transform.position.x < minX)
        {
            directionLeft = false;
        }
        else if (this.gameObject.transform.position.x > maxX)
        {
            directionLeft = true;
        }

        if (directionLeft)
            rb.velocity = new Vector2(-velocity, rb.velocity.y);
        else
            rb.velocity = new Vector2(velocity, rb.velocity.y);

        Voltear();
    }

    private void Voltear()
    {
        // Moving right gives a negative x scale; moving left or standing still gives a positive
        // one. The magnitude is kept.
        this.gameObject.transform.localScale = rb.velocity.x > 0 ?
            new Vector2(Math.Abs(this.gameObject.transform.localScale.x) * -1, this.gameObject.transform.localScale.y) :
            new Vector2(Math.Abs(this.gameObject.transform.localScale.x), this.gameObject.transform.localScale.y);
    }

    private bool EstaVolteado()
    {
        if (this.gameObject.transform.localScale.x < 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Recursive async loop; it ends once the vulture is destroyed.
    /// </summary>
    public async void TirarBomba()
    {
        GameObject misile = Instantiate(misilePrefab, this.gameObject.transform.position,
                                                      this.gameObject.transform.rotation);

        // A flipped vulture, one moving right, gives the missile a spin of -45 and a positive x
        // scale; otherwise the spin is 45 and the scale negative.
        if (EstaVolteado())
        {
            misile.GetComponent<Rigidbody2D>().angularVelocity = -45;
            misile.gameObject.transform.localScale = new Vector2(Math.Abs(misile.gameObject.transform.localScale.x),
                                                                 misile.gameObject.transform.localScale.y);
        }
        else
        {
            misile.GetComponent<Rigidbody2D>().angularVelocity = 45;
            misile.gameObject.transform.localScale = new Vector2(Math.Abs(misile.gameObject.transform.localScale.x) * -1,
                                                                 misile.gameObject.transform.localScale.y);

        }

        misile.GetComponent<Rigidbody2D>().velocity = rb.velocity;

        System.Random random = new System.Random();

        await Task.Delay(random.Next(minIntervalBomb, maxIntervalBomb));

        if (this == null) return;

        TirarBomba();
    }

}
