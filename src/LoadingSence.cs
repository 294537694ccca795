/*
 * Loads the scene named in m_SenceName asynchronously but holds back its activation, and moves a
 * slider as progress events arrive. Start resets state, subscribes OnLoadingScene to
 * OnLoadingSceneProcessArgs, registers with PreLoadManager and then starts the LoadSceneAsync
 * coroutine. Each event sets the slider to its reported process. Once the operation has loaded and
 * an event reports at least 1, the new scene may activate. OnDestroy removes the subscription.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// 加载场景
/// </summary>
public class LoadingSence : MonoBehaviour, INeedPreLoad
{

    [SerializeField] private string m_SenceName;
    [SerializeField] private float m_FireInterval = 0.2f;

    /// <summary>
    /// 当前进度
    /// </summary>
    public float process
    {
        get
        {
            if (m_AsyncOperation == null)
            {
                return 0f;
            }

            // With allowSceneActivation false, Unity holds progress at 0.9, so 0.9 counts as fully
            // loaded. For example, 0.9 reads as 1 and 0.45 reads as 0.45.
            if (m_AsyncOperation.progress >= 0.9f)
            {
                return 1f;
            }
            return m_AsyncOperation.progress;
        }
    }

    public bool IsDone
    {
        get
        {
            if (m_AsyncOperation == null)
            {
                return false;
            }
            return m_AsyncOperation.progress >= 0.9f;
        }
    }

    public void Initialize()
    {
        PreLoadManager.main.AddPreLoad(this);
    }

    private void Start()
    {
        loading = false;
        m_NextFire = 0f;
        slider.value = 0f;

        EventManager.main.Subscribe(OnLoadingSceneProcessArgs.EventId, OnLoadingScene);
        Initialize();
        StartLoadSceneAsync();
    }

    public void StartLoadSceneAsync()
    {
        StartCoroutine(LoadSceneAsync());
    }

    private void Update()
    {
    }

    private void ResetState()
    {
        loading = false;
    }

    private IEnumerator LoadSceneAsync()
    {
        // The load starts only after the end of the first frame, so m_AsyncOperation is null until
        // then and process reads 0 and IsDone reads false.
        yield return new WaitForEndOfFrame();
        m_AsyncOperation = SceneManager.LoadSceneAsync(m_SenceName);
        // Keeps the new scene inactive until OnLoadingScene sees both the load finished and a
        // reported process of 1.
        m_AsyncOperation.allowSceneActivation = false;
        loading = true;
        yield return m_AsyncOperation;
    }

    private void OnLoadingScene(object sender, BaseEventArgs args)
    {
        var e = args as OnLoadingSceneProcessArgs;
        if (e == null)
        {
            Debug.LogError("EventArgs is not type of [OnLoadingSceneProcessArgs]");
            return;
        }

        slider.value = e.Process;
        // Both conditions are needed: an event of 1 before loading ends, or loading ending before
        // an event of 1, leaves the scene inactive.
        if (IsDone && e.Process >= 1)
        {
            m_AsyncOperation.allowSceneActivation = true;
        }
    }

    [SerializeField]
    private Slider slider;

    private bool loading;
    private AsyncOperation m_AsyncOperation;
    private float m_NextFire;

    private void OnDestroy()
    {
        EventManager.main.UnSubscribe(OnLoadingSceneProcessArgs.EventId, OnLoadingScene);
    }

}
