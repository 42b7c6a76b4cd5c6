/*
 * On every enable, gives this object's Image a random sprite from npcVariants. Awake reads the
 * Image on this object, replacing any value assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeNPCImage : MonoBehaviour
{
    public Image npcImage;
    [Tooltip("Варианты рандомной картинки")]
    public Sprite[] npcVariants;
    
    void Awake()
    {
        npcImage = GetComponent<Image>();
    }

    private void OnEnable()
    {
        // The integer Random.Range excludes its upper bound, so any index of the array can be
        // picked. The array must not be empty.
        npcImage.overrideSprite = npcVariants[Random.Range(0, npcVariants.Length)];
    }
}
