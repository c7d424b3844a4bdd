/*
 * On contact with the player, adds valor to the score, destroys the coin and plays its pickup clip
 * through AudioManager.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    public float valor;
    public AudioClip sonido;
    
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            GameManager.Instance.SumarPuntos(valor);
            Destroy(gameObject);
            AudioManager.Instance.ReproducirSonido(sonido);
        }
    }
}
