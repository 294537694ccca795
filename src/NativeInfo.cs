/// <summary>
/// Where the SDK shows a native ad (id 17): position and size.
/// </summary>
public class NativeInfo
{
    public float x;
    public float y;
    public float w;
    public float h;

    public NativeInfo(float x, float y, float w, float h)
    {
        this.x = x;
        this.y = y;
        this.w = w;
        this.h = h;
    }
}
