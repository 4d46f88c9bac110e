/*
 * Moves to the next scene in build order after a fade delayed by one second, destroying the
 * current GameManager object before loading.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Voxelity;

public class LevelManager : Singleton<LevelManager>
{
    public void LoadNextLevel()
    {
        LoadLevel();
    }

    public void LoadLevel()
    {
        FadingDisplay.Instance.FadeIn(() =>
        {
            Destroy(Singleton<GameManager>.Instance.gameObject);
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }, 1f);
    }
}
