/*
 * A chest the player opens with E while standing in its trigger. Entering shows a key prompt
 * through keyboardAnimator, and leaving hides it. Opening is allowed once, through chestOpened. It
 * plays the open animation and sound, writes the reward count into the text tagged "Chest key q",
 * and shows the chest-key animation for two seconds. Only then does it add quantasLlavesSuma keys
 * to GameManager.
 */
using System.Threading.Tasks;
using TMPro;
using UnityEngine;

public class Chest : MonoBehaviour
{
    private GameObject ChestKey;
    private BoxCollider2D collider2D;
    public GameObject key;
    private Animator keyboardAnimator, chestKeyAnimator;
    private bool insideTheCollider, chestOpened;
    public AudioSource openChestAudioSource;
    public int quantasLlavesSuma;

    void Start()
    {
        ChestKey = GameObject.FindGameObjectWithTag("Chest key");
        collider2D = GetComponent<BoxCollider2D>();
        keyboardAnimator = key.GetComponent<Animator>();
        chestKeyAnimator = ChestKey.GetComponent<Animator>();
    }

    async void Update()
    {
        if (insideTheCollider)
        {
            if (!chestOpened)
            {
                if (Input.GetKeyDown(KeyCode.E))
                {
                    // Set before the await, so later frames inside the trigger cannot open the
                    // chest again during the delay.
                    chestOpened = true;
                    GetComponent<Animator>().SetBool("open", true);
                    openChestAudioSource.Play();
                    keyboardAnimator.SetBool("show", false);

                    // Actualizar el componente TMP
                    TextMeshProUGUI chestKeyQuantity = GameObject.FindGameObjectWithTag("Chest key q")
                                                                  .GetComponent<TextMeshProUGUI>();
                    chestKeyQuantity.text = "x" + quantasLlavesSuma.ToString();

                    chestKeyAnimator.SetBool("open", true);

                    await Task.Delay(2000);

                    chestKeyAnimator.SetBool("open", false);

                    // Keys are credited after the two-second delay, so a door tried in that window
                    // still sees the old count.
                    GameManager.Instance.SumarLlave(quantasLlavesSuma);
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && chestOpened == false)
        {
            keyboardAnimator.SetBool("show", true);
            insideTheCollider = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            keyboardAnimator.SetBool("show", false);
            insideTheCollider = false;
        }
    }

}
