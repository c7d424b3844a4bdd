/*
 * A scene-wide sound player: the first instance to wake becomes Instance, and callers hand it
 * clips to play on its AudioSource.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioManager : MonoBehaviour
{
    private AudioSource audioSource; // Referencia al AudioSource
    public static AudioManager Instance { get; private set; }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // A later copy keeps its own AudioSource but cannot be reached through Instance.
            Debug.LogWarning("Cuidado! Más de un AudioManager en escena");
        }
    }

    void Start()
    {
        // Obtener el componente AudioSource
        audioSource = GetComponent<AudioSource>();
    }

    public void ReproducirSonido(AudioClip audio)
    {
        audioSource.PlayOneShot(audio);
    }
}
