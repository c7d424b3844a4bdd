/*
 * Escape and the close button act in two steps: the first press swaps the scroll menu for the
 * button container, and the next press quits, wiping PlayerPrefs first when ClearData is set.
 */
using UnityEngine;

public class CloseGame : MonoBehaviour
{
    public Animator ContainerButtons, ScrollMenuView;
    public bool ClearData;

    public void ButtonCloseGame()
    {
        if (!ContainerButtons.GetBool("showing"))
        {
            ScrollMenuView.SetBool("showed", false);
            ContainerButtons.SetBool("showing", true);
        }
        else
        {
            if (ClearData)
                PlayerPrefs.DeleteAll();

            Application.Quit();
        }
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            ButtonCloseGame();
        }
    }
}
