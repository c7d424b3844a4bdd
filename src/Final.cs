using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

/// <summary>
/// Level goal: stops the timer, saves time and coins, posts them to the leaderboard and loads the
/// next level.
/// </summary>
public class Final : MonoBehaviour
{
    private Animator CrossFade;
    static long milliseconds;
    static System.Diagnostics.Stopwatch cronometro;

    void Start()
    {
        CrossFade = GameObject.FindGameObjectWithTag("CrossFade").GetComponent<Animator>();
        // Measures the real time spent in the level.
        cronometro = System.Diagnostics.Stopwatch.StartNew();
        // Static, so it is shared between instances and reset whenever a Final starts.
        milliseconds = 0;
    }

    private async void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            cronometro.Stop();
            milliseconds = cronometro.ElapsedMilliseconds;
            CrossFade.SetBool("fadeOut", true);
            await Task.Delay(1000);
            LoadLeaderboard();
        }
    }

    private void LoadLeaderboard()
    {
        TimeSpan timeSpan = TimeSpan.FromMilliseconds(milliseconds);
        // Formats as hours, minutes, seconds and milliseconds; 83456 ms gives "00:01:23:456".
        String timeFormated = timeSpan.ToString(@"hh\:mm\:ss\:fff");

        Debug.Log("Time formated: " + timeFormated);

        // Keys are per level build index so each level keeps its own record.
        PlayerPrefs.SetString("record[" + SceneManager.GetActiveScene().buildIndex.ToString() + "]", timeFormated);
        PlayerPrefs.SetInt("SceneToPush", SceneManager.GetActiveScene().buildIndex);
        PlayerPrefs.SetFloat("recordMoney[" + SceneManager.GetActiveScene().buildIndex.ToString() + "]", GameManager.Instance.PuntosTotates);

        PushToServer();
    }

    /// <summary>
    /// Reads back the values just saved, so the request sends the latest run.
    /// </summary>
    private void PushToServer()
    {
        // Obtener la escena a empujar
        int sceneToPush = PlayerPrefs.GetInt("SceneToPush");

        // Obtener el nombre del jugador
        string name = PlayerPrefs.GetString("PlayerName");

        // Obtener el tiempo realizado
        string timeRealized = PlayerPrefs.GetString($"record[{sceneToPush}]");

        // Obtener la cantidad de monedas recogidas
        float coinAmount = PlayerPrefs.GetFloat($"recordMoney[{sceneToPush}]");

        // Crear la URL con los valores codificados
        string url = $"http://leaderboard.example/insert.php?name={UnityWebRequest.EscapeURL(name)}&time={UnityWebRequest.EscapeURL(timeRealized)}&money={coinAmount}";

        // Iniciar la corrutina para realizar la solicitud web
        StartCoroutine(PushToServer2(url));
    }

    private IEnumerator PushToServer2(string url)
    {
        // Crear una solicitud web GET
        using UnityWebRequest www = UnityWebRequest.Get(url);

        // Esperar a que se complete la solicitud
        yield return www.SendWebRequest();

        // Verificar si la solicitud fue exitosa
        if (www.result != UnityWebRequest.Result.Success)
        {
            // Si falla, imprimir el mensaje de error
            Debug.Log(www.error);
        }
        else
        {
            // Si se muestran los datos guardados
            Debug.Log(www.downloadHandler.text);
        }

        //Loading to next scene
        int sceneToLoad = SceneManager.GetActiveScene().buildIndex + 1;
        PlayerPrefs.SetInt("sceneToLoad", sceneToLoad);
        // Goes through the Loading scene, which reads "sceneToLoad".
        SceneManager.LoadScene("Loading");

    }

}
