using UnityEngine;

/// <summary>
/// The head images rank rows pick from; its view (Prefabs/HeadImage) is made at start-up.
/// </summary>
public class HeadImage : MonoBehaviour
{
    private static HeadImage _main;

    [SerializeField]
    private Sprite[] headImages;

    public static HeadImage main
    {
        get { return _main; }
    }

    void Awake()
    {
        // A destroyed one (equal to null) is replaced by the next one.
        if (_main == null)
        {
            _main = this;
        }
    }

    public int HeadImageCount
    {
        get { return headImages.Length; }
    }

    public Sprite GetSpriteByIndex(int index)
    {
        return headImages[index];
    }
}
