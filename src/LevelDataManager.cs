/*
 * Loads every level definition from JSON text assets into a map keyed by level number and serves
 * lookups from it. The first instance to wake becomes the static main, starts the loading
 * coroutine and registers itself with the preload manager; progress is exposed through process and
 * IsDone. Loading reads Levels/1, Levels/2 and so on until an asset is missing, and it spreads the
 * work across frames. A level that fails to parse stops loading and leaves IsDone false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using FruitGarden;
using PribeZa.UI;

public class LevelDataManager : MonoBehaviour, INeedPreLoad
{
    private float m_Process = 0f;

    private static LevelDataManager _main;
    private Dictionary<int, LevelData> m_LevelDataMap;
    private bool m_IsInitialize;

    [SerializeField]
    private int LOAD_LEVELS_PER_FRAME = 100;             //每帧读取关卡数量
    [SerializeField]
    private int TOTAL_LEVELS = 300;

    public static LevelDataManager main
    {
        get
        {
            return _main;
        }
    }

    public bool IsDone
    {
        get
        {
            return IsInitialize;
        }
    }

    public float process
    {
        get
        {
            return m_Process;
        }
    }

    public int LevelCount
    {
        get
        {
            return m_LevelDataMap.Count;
        }
    }

    public bool IsInitialize
    {
        get
        {
            return m_IsInitialize;
        }
    }

    public void Initialize()
    {
        PreLoadManager.main.AddPreLoad(this);
    }

    void Awake()
    {
        // A later instance leaves main alone, and its map is never created.
        if (_main == null)
        {
            _main = this;
            m_LevelDataMap = new Dictionary<int, LevelData>();
            m_IsInitialize = false;
            StartCoroutine(LoadLevelDataCor());

            Initialize();
        }
    }

    IEnumerator LoadLevelDataCor()
    {
        bool failed = false;
        bool finished = false;
        int level = 1;

        while (!finished)
        {
            TextAsset levelText = Resources.Load<TextAsset>("Levels/" + level);
            if (levelText == null)
            {
                finished = true;
            }
            else
            {
                LevelData levelData = null;
                try
                {
                    levelData = Newtonsoft.Json.JsonConvert.DeserializeObject<LevelData>(levelText.text);
                }
                catch(Exception ex)
                {
                    // A parse exception is logged with the level number; levelData stays null, so
                    // the failure branch below ends loading.
                    Debug.Log(level);
                    Debug.Log(ex.Message);
                }
                
                if (levelData == null)
                {
                    failed = true;
                    finished = true;
                    Debug.Log("Level Exception!");                    
                }
                else
                {
                    m_LevelDataMap[level] = levelData;
                    // For example, level 150 of 300 gives 0.5; more assets than TOTAL_LEVELS push
                    // the value past 1.
                    m_Process = (float)level / TOTAL_LEVELS;
                     
                    level++;

                    // The check runs after the increment, so with 100 per frame the first yield
                    // comes after levels 1 to 99, and then after every further 100.
                    if (level % LOAD_LEVELS_PER_FRAME == 0)
                    {
                        yield return null;
                    }
                }
            }
        }

        if (!failed)
        {
            m_IsInitialize = true;
            Debug.LogFormat("加载关卡数据成功, 总关卡数：{0}", m_LevelDataMap.Count);
        }
    }

    // Use this for initialization
    void Start()
    {        
    }
    
    // Update is called once per frame
    void Update()
    {
    }
    
    public LevelData GetLevelData(int index)
    {
        LevelData levelData = null;
        // Returns null for a level that was not loaded, including 0, because keys start at 1.
        m_LevelDataMap.TryGetValue(index, out levelData);
        return levelData;
    }
    
    void OnDestroy()
    {
        // Only the registered instance clears main, so destroying a duplicate keeps it.
        if (_main == this)
        {
            _main = null;
        }
    }
}
