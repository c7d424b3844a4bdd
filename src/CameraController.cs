using UnityEngine;

/// <summary>
/// Moves the camera in vertical screen-sized steps instead of following the player smoothly.
/// </summary>
public class CameraController : MonoBehaviour
{
    public Transform personaje; // Referencia al personaje
    private float tamañoCamara; // Tamaño de la cámara
    private float alturaPantalla; // Altura de la pantalla

    void Start()
    {
        // Obtener el tamaño de la cámara
        tamañoCamara = Camera.main.orthographicSize;

        // Calcular la altura de la pantalla
        alturaPantalla = tamañoCamara * 2;
    }

    void Update()
    {
        // Calcular la posición de la cámara
        CalcularPosicionCamara();
    }

    void CalcularPosicionCamara()
    {
        // Calcular la pantalla actual en la que se encuentra el personaje
        int pantallaActual = (int)(personaje.position.y / alturaPantalla);

        // Calcular la posición de la cámara
        float posicionCamaraY = pantallaActual * alturaPantalla + tamañoCamara;

        // Actualizar la posición de la cámara
        transform.position = new Vector3(transform.position.x, posicionCamaraY, transform.position.z);
    }
}
