/*
 * Mirrors GameManager's tidiness fraction onto a slider on the same object, subscribing in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using Voxelity;

public class TidinessDisplay : MonoBehaviour
{
    private Slider slider;
    private void Awake()
    {
        slider = GetComponent<Slider>();
        
        GameManager.Instance.OnTidinessChange += ChangeTidiness;
    }

    public void ChangeTidiness(float tidiness)
    {
        // 0 means every registered object is messed, and 1 means none are.
        slider.value = tidiness;
    }
}
