using UnityEngine;

public class ArchivementBoxCollider : MonoBehaviour
{
    public int ArchivementNumber;
    public Animator animator;
    public AchievementPanelManager achievementPanelManager;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            Complete(ArchivementNumber);
        }
    }

    /// <summary>
    /// Stores achievement N as "archivement[N]" = 1 and shows the panel.
    /// </summary>
    public void Complete(int archivementNumber)
    {
        // Read with GetInt, the type it is stored with, so the panel shows the first time only.
        if (PlayerPrefs.GetInt($"archivement[{archivementNumber}]") != 1)
        {
            PlayerPrefs.SetInt($"archivement[{archivementNumber}]", 1);
            achievementPanelManager.ShowPanel();

            Debug.Log($"Archivement (" + archivementNumber + ") completed");
        }
    }
}
