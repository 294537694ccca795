/*
 * Turns each child of the "Buttons" folder into a level button, then registers the segment with
 * LevelMap and checks the visibility of its two connectors. Level numbers start one past this
 * segment's entry in the map's start-level table. If both connectors share one nonzero status, the
 * segment removes and destroys itself. Otherwise, for each connector reading zero with no linked
 * neighbour, it asks the map to show that neighbour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapLocation : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance and loaded from Resources only on the first Awake.
    /// </summary>
    private static GameObject LEVEL_BUTTON = null;
    public Transform nextLocationConnector;
    public Transform previousLocationConnector;
    [HideInInspector]
    public int number;

    private MapLocation nextLocation;

    private MapLocation previousLocation;
    private LevelMap map;

    private Rect mapRect;
    /// <summary>
    /// Keyed by absolute level number and rebuilt on each CreateButtons call.
    /// </summary>
    private Dictionary<int, LevelButton> m_LevelButtons = new Dictionary<int, LevelButton>();
    public Sprite background;

    private void Awake()
    {
        if (LEVEL_BUTTON == null)
        {
            LEVEL_BUTTON = Resources.Load<GameObject>("Prefabs/LevelButton");
        }

        CreateButtons();
    }

    private void Start()
    {
        // Start follows Awake, so the buttons already exist when the map registers this segment.
        LevelMap.main.AddLocation(this);

        OnPositionChanged();
    }

    private void Update()
    {
    }

    public int GetLevelCount()
    {
        return transform.Find("Buttons").childCount;
    }

    private void CreateButtons()
    {
        var buttons = transform.Find("Buttons");
        if (!buttons)
        {
            Debug.LogError("I cant't find Buttons folder");
            return;
        }

        int startLevel = LevelMap.main.locationLevelNumber[number];
        int size = GetLevelCount();

        m_LevelButtons.Clear();

        for (int i = 0; i < size; i++)
        {
            // With a startLevel of 10 and three spots, the buttons get levels 11, 12 and 13.
            int level = startLevel + i + 1;
            // A folder with no spots gets no buttons at all, leaving the lookup empty.
            if (buttons.childCount < 1)
            {
                return;
            }

            Transform buttonBG = buttons.GetChild(i);
            if (!buttonBG)
            {
                return;
            }
            GameObject go = Instantiate(LEVEL_BUTTON);
            LevelButton levelButton = go.GetComponent<LevelButton>();
            // The button is parented to its spot and reset, so it sits at the spot's origin at
            // unit scale.
            go.transform.parent = buttonBG;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;

            levelButton.level = level;
            levelButton.Initialized();

            m_LevelButtons[level] = levelButton;
        }
    }

    public LevelButton GetLevelButton(int level)
    {
        LevelButton levelButton = null;
        // Gives null for a level that has no button on this segment.
        m_LevelButtons.TryGetValue(level, out levelButton);
        return levelButton;
    }

    public void ApplyBackground()
    {
    }

    public void OnPositionChanged()
    {
        if (LevelMap.main == null)
        {
            return;
        }

        int previousVisibleStatus = LevelMap.main.IsVisible(previousLocationConnector);
        int nextVisibleStatus = LevelMap.main.IsVisible(nextLocationConnector);

        // Equal nonzero statuses on both connectors drop the segment from the map.
        if (nextVisibleStatus != 0 && previousVisibleStatus != 0
            && previousVisibleStatus == nextVisibleStatus)
        {
            LevelMap.main.RemoveLocation(this);
            Destroy(gameObject);
        }
        else
        {
            // Storing the returned neighbour stops it from being requested twice.
            if (nextLocation == null
                && nextVisibleStatus == 0)
            {
                nextLocation = LevelMap.main.ShowNextLocation(this);
            }

            if (previousLocation == null
                && previousVisibleStatus == 0)
            {
                previousLocation = LevelMap.main.ShowPreviousLocation(this);
            }
        }
    }
}
