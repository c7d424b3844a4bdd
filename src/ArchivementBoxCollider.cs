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
        // Reads with GetFloat a key stored with SetInt; the comparison decides whether the panel
        // shows.
        if (PlayerPrefs.GetFloat($"archivement[{archivementNumber}]") != 1)
        {
            PlayerPrefs.SetInt($"archivement[{archivementNumber}]", 1);
            achievementPanelManager.ShowPanel();

            Debug.Log($"Archivement (" + archivementNumber + ") completed");
        }
    }
}
