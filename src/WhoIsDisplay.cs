/*
 * Swaps the portrait between the mom and dad sprites whenever GameManager announces a boss change;
 * the sprite set in the scene stays until the first change.
 */
using UnityEngine;
using UnityEngine.UI;
using Voxelity;

public class WhoIsDisplay : MonoBehaviour
{
    public Image image;
    
    public Sprite momSprite;
    public Sprite dadSprite;
    
    // Start is called before the first frame update
    void Start()
    {
        GameManager.Instance.BossChangeIsMom += ChangeIsMom;
    }

    private void ChangeIsMom(bool isMom)
    {
        image.sprite = isMom ? momSprite : dadSprite;
    }
}
