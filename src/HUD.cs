using TMPro;
using UnityEngine;

/// <summary>
/// Shows the score and one icon per life.
/// </summary>
public class HUD : MonoBehaviour
{
    public TextMeshProUGUI  puntos;
    public GameObject[] vidas;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Rewritten each frame, so ActualizarPuntos only matters until the next frame.
        puntos.text = GameManager.Instance.PuntosTotates.ToString();
    }
     
    public void ActualizarPuntos(float puntosTotales)
    {
        puntos.text = puntosTotales.ToString();
    }

    /// <summary>
    /// Index is the life count after the change; going out of range throws.
    /// </summary>
    public void DesactivarVida(int indice)
    {
        vidas[indice].SetActive(false);
    }

    public void ActivarVida(int indice)
    {
        vidas[indice].SetActive(true);
    }
}
