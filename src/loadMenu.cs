/*
 * Waits three seconds after Start, then loads the scene named "Menu".
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class loadMenu : MonoBehaviour
{
    void Start()
    {
        LoadMenu();
    }

    async void LoadMenu()
    {
        await Task.Delay(3000);

        SceneManager.LoadScene("Menu");
    }

}
