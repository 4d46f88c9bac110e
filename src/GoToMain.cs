/*
 * Returns to the scene at build index 0 whenever LoadMain is called.
 */
using UnityEngine.SceneManagement;

public class GoToMain : UnityEngine.MonoBehaviour
{
    public void LoadMain()
    {
        SceneManager.LoadScene(0);
    }
}
