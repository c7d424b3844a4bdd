/*
 * When the player enters this trigger and has not been hit by a bomb, records achievement 1 as
 * earned and shows the panel.
 */
using UnityEngine;

public class Archivement1 : MonoBehaviour
{
    public AchievementPanelManager achievementPanelManager;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!GameManager.Instance.TochedByBomb)
        {
            if (collision.gameObject.CompareTag("Player"))
            {
                PlayerPrefs.SetInt($"archivement[1]", 1);
                achievementPanelManager.ShowPanel();
            }
        }
    }
}
