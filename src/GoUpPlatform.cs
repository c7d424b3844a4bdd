using UnityEngine;

/// <summary>
/// Launches the player up with a fixed impulse on entering.
/// </summary>
public class GoUpPlatform : MonoBehaviour
{
    public float ForceUp;
    private Rigidbody2D playerRD;
    // Start is called before the first frame update
    void Start()
    {
        playerRD = GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody2D>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            // Zeroing vertical speed makes the jump height the same whether falling or rising.
            playerRD.velocity = new Vector2(playerRD.velocity.x, 0); // Por si estás cayento
            playerRD.AddForce(Vector2.up * ForceUp, ForceMode2D.Impulse);
        }
    }
}
