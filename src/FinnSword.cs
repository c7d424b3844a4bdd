/*
 * A sword hitbox that copies the player's position and scale each frame. On trigger enter, stay
 * and exit, it checks for objects tagged "EnemieNoV" and, while the player's controller reports
 * Attacking, tells them to die.
 */
using UnityEngine;

public class FinnSword : MonoBehaviour
{
    public PersonajeController personajeController;
    private Transform tranform;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = GameObject.FindGameObjectWithTag("Player").transform.position;
        transform.localScale = GameObject.FindGameObjectWithTag("Player").transform.localScale;
    }

    private void IsThereHiena(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("EnemieNoV"))
        {
            if (personajeController.Attacking)
            {
                Debug.LogWarning("Hiena attaked");

                // BroadcastMessage calls Die on every component of the hit object and its
                // children, such as Hyena.Die.
                collision.gameObject.BroadcastMessage("Die");
            }
            else
            {
                Debug.LogWarning("Hiena not attaked");
            }
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        IsThereHiena(collision);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        IsThereHiena(collision);
        
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        IsThereHiena(collision);
    }
}
