using UnityEngine;
using Voxelity;

public class HealthDisplay : MonoBehaviour
{
    [SerializeField] private GameObject[] hearts;
    // Start is called before the first frame update
    void Start()
    {
        // Hooks in Start so GameManager.Instance is set up first.
        GameManager.Instance.OnHealthChange += ChangeHealth;
    }

    private void ChangeHealth(int health)
    {
        for (int i = 0; i < hearts.Length; i++)
        {
            // Shows a heart for each point of health; 0 or less hides them all.
            hearts[i].SetActive(i < health);
        }
    }
}
