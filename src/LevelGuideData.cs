using UnityEngine;

// A level's guide (from the level file): where the guide page's frame sits and the images it shows
// (under Resources "Textures/").
[System.Serializable]
public class LevelGuideData
{
    public Vector2 pagePoint;
    public string imageUrl;
    public string textUrl;
}
