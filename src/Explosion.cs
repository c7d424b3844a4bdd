/*
 * On solid contact with the player, costs a life through GameManager's bomb path, which marks the
 * player as bomb-touched, then calls ExplosionMovement on the player's controller.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{
    private PersonajeController characterController;

    // Start is called before the first frame update
    void Start()
    {
        characterController = GameObject.FindGameObjectWithTag("Player").GetComponent<PersonajeController>();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            GameManager.Instance.PerderVidaBomb();
            characterController.ExplosionMovement();
        }
    }
}
