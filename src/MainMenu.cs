/*
 * Menu button handlers: start loads build index 1, the how-to-play panel follows the passed flag,
 * and exit quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    [SerializeField] private GameObject howToPlayPanel;
    
    public void StartGame()
    {
        SceneManager.LoadScene(1);
    }
    
    public void HowToPlay(bool activate)
    {
        howToPlayPanel.SetActive(activate);
    }
    
    public void Exit()
    {
        Application.Quit();
    }
}
