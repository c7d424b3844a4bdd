/*
 * Holds the per-scene lives, score and keys behind the static Instance, which pickups, enemies,
 * chests and doors call into. Score changes are pushed to the HUD, and life changes toggle HUD
 * icons by index. Running out of lives plays the death animation, fades out and reloads scene 0.
 * PerderVidaBomb records a bomb hit, which Archivement1 checks before granting its achievement.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    private int vidas = 3, llavesRecogidas;
    public HUD hud;

    public AudioClip ClipPerderVida;

    [SerializeField] private float puntosTotales;

    private Animator CrossFade;
    public PersonajeController characterController;

    private bool tochedByBomb;

    public static GameManager Instance { get; private set; }
    public float PuntosTotates { get { return puntosTotales; } }
    public int LlavesRecogidas { get { return llavesRecogidas; } }
    
    public bool TochedByBomb { get { return tochedByBomb; } }

    private void Awake()
    {
        // Requires an object tagged CrossFade with an Animator to be in the scene.
        CrossFade = GameObject.FindGameObjectWithTag("CrossFade").GetComponent<Animator>();

        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Debug.LogWarning("Más de un GameManager en escena");
        }

        llavesRecogidas = 0;
    }

    public void SumarPuntos(float puntosASumar)
    {
        puntosTotales += puntosASumar;

        //Actualizar hud
        hud.ActualizarPuntos(PuntosTotates);
    }

    /// <summary>
    /// Lives start at 3. At 0 the player dies and level 0 is reloaded after three seconds; later
    /// hits change nothing.
    /// </summary>
    public async void PerderVida()
    {
        if (vidas <= 0) return;

        vidas--;
        // Decremented first, so the icon index is the new count: going from 3 to 2 hides vidas[2].
        hud.DesactivarVida(vidas);
        Debug.Log("Vidas: " + vidas);

        if (vidas <= 0)
        {
            characterController.Die();
            GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>().SetBool("die", true);

            await Task.Delay(1000);

            CrossFade.SetBool("fadeOut", true);

            await Task.Delay(2000);

            SceneManager.LoadScene(0); // Recargar nivel
        }

        // Plays even on death.
        AudioManager.Instance.ReproducirSonido(ClipPerderVida);
    }

    public void PerderVidaBomb()
    {
        tochedByBomb = true;
        PerderVida();
    }

    public bool RecuperarVida()
    {
        if (vidas >= 3) return false;

        // Called before the increment, so with 2 lives it shows vidas[2] again, the icon hidden
        // when lives fell from 3 to 2. The false return at full health tells the caller no life
        // was restored.
        hud.ActivarVida(vidas);

        vidas++;
        Debug.Log("Vidas : " + vidas);

        return true;
    }

    public void SumarLlave(int quantas)
    {
        llavesRecogidas += quantas;
        Debug.Log($"Llaves recogidas: {llavesRecogidas}");
    }

    public void RestarLlave()
    {
        // No lower bound here; Door calls it only when LlavesRecogidas is above zero.
        llavesRecogidas -= 1;
        Debug.Log($"Llaves recogidas: {llavesRecogidas}");

    }

    /// <summary>
    /// Faces each Enemie-tagged object toward the player: an enemy left of the player gets an x
    /// scale of -1, otherwise 1, keeping its y and z scale.
    /// </summary>
    public void VoltearEnemigos()
    {
        double characterTransformX = GameObject.FindGameObjectWithTag("Player").transform.position.x;

        foreach (var enemie in GameObject.FindGameObjectsWithTag("Enemie"))
        {
            if (characterTransformX > enemie.transform.position.x)
            {
                enemie.transform.localScale = new Vector3(-1, enemie.transform.localScale.y, enemie.transform.localScale.z);
            }
            else
            {
                enemie.transform.localScale = new Vector3(1, enemie.transform.localScale.y, enemie.transform.localScale.z);
            }
        }
    }
}
