using UnityEngine;

/// <summary>
/// Launches the player up with a fixed impulse on entering.
/// </summary>
public class GoUpPlatform : MonoBehaviour
{
    public float ForceUp;
    private Rigidbody2D playerRB;
    // Start is called before the first frame update
    void Start()
    {
        playerRB = GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody2D>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            // Zeroing vertical speed makes the jump height the same whether falling or rising.
            playerRB.velocity = new Vector2(playerRB.velocity.x, 0); // Por si estás cayento
            playerRB.AddForce(Vector2.up * ForceUp, ForceMode2D.Impulse);
        }
    }
}
