/// <summary>
/// Something the game loads before it starts: its progress (0..1), whether it is done, and
/// Initialize, which adds it to PreLoadManager.
/// </summary>
public interface INeedPreLoad
{
    float process { get; }

    bool IsDone { get; }

    void Initialize();
}
