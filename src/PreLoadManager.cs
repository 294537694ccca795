using System.Collections.Generic;

/// <summary>
/// Follows what is loading before the game starts. Each frame until all is done it reports the mean
/// progress of the items (a done item counts 1) as OnLoadingSceneProcessArgs and "PreloadProgress";
/// when all are done it sends "PreloadComplete" once.
/// </summary>
public class PreLoadManager : Manager
{
    private static PreLoadManager _main;

    private List<INeedPreLoad> m_Items = new List<INeedPreLoad>();
    private bool m_Completed;

    public static PreLoadManager main
    {
        get { return _main; }
    }

    void Awake()
    {
        // A destroyed manager (equal to null) is replaced by the next one.
        if (_main == null)
        {
            _main = this;
        }
    }

    public void AddPreLoad(INeedPreLoad item)
    {
        m_Items.Add(item);
    }

    void Update()
    {
        if (m_Completed || m_Items.Count == 0)
        {
            return;
        }

        float sum = 0f;
        bool allDone = true;
        for (int i = 0; i < m_Items.Count; i++)
        {
            if (m_Items[i].IsDone)
            {
                sum += 1f;
            }
            else
            {
                sum += m_Items[i].process;
                allDone = false;
            }
        }
        float progress = sum / m_Items.Count;

        EventManager.main.Fire(this, new OnLoadingSceneProcessArgs(progress));
        AppFacade.Instance.SendMessageCommand("PreloadProgress", progress);

        if (allDone)
        {
            m_Completed = true;
            AppFacade.Instance.SendMessageCommand("PreloadComplete");
        }
    }
}
