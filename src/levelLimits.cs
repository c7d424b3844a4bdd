/*
 * A boundary trigger: when the player leaves it, the screen fades and scene 0 reloads after two
 * seconds; missiles that leave it are destroyed.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class levelLimits : MonoBehaviour
{
    private Animator CrossFade;

    void Awake()
    {
        // Para que siempre se active por si te matan
        gameObject.SetActive(true);
    }

    private async void OnTriggerExit2D(Collider2D collision)
    {
        // Looked up on every exit, so an object tagged CrossFade must exist whenever anything
        // leaves the trigger.
        CrossFade = GameObject.FindGameObjectWithTag("CrossFade").GetComponent<Animator>();

        if (collision.gameObject.CompareTag("Player"))
        {
            CrossFade.SetBool("fadeOut", true);

            await Task.Delay(2000);

            SceneManager.LoadScene(0); // Recargar nivel
        }
        else if (collision.gameObject.CompareTag("Misile"))
        {
            Destroy(collision.gameObject);
        }
    }
}
