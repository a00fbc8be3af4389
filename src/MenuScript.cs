/*
 * Handles menu buttons: StartNewGame fades three menu images out over 4 seconds and child 0 in
 * over 8, then loads scene 1, while the other handlers load scene 3 or 0 or quit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuScript : MonoBehaviour
{
    public GameObject menu;
    public void StartNewGame()
    {
        menu.transform.GetChild(3).GetComponent<Image>().CrossFadeAlpha(0f, 4.0f, false);
        menu.transform.GetChild(1).GetComponent<Image>().CrossFadeAlpha(0f, 4.0f, false);
        menu.transform.GetChild(2).GetComponent<Image>().CrossFadeAlpha(0f, 4.0f, false);
        // The Invoke delay below equals this 8-second fade, so the scene changes when it ends.
        menu.transform.GetChild(0).GetComponent<Image>().CrossFadeAlpha(4f, 8.0f, false);
        // Called by name, so renaming CarregarJogo breaks the menu.
        Invoke("CarregarJogo", 8.0f);
    }

    public void ExitGame()
    {
        Application.Quit();
    }
    public void GameStart()
    {
        SceneManager.LoadScene(3);

    }
    public void ExitMenu()
    {
        SceneManager.LoadScene(0);
    }

    void CarregarJogo()
    {
        SceneManager.LoadScene(1);
    }
}
