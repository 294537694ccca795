using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The world map: a column of MapLocation sections (Prefabs/MapLocation) placed end to end, each
/// next section joined at the previous one's nextLocationConnector; only sections in view are kept.
/// </summary>
public class LevelMap : MonoBehaviour
{
    public static LevelMap main;

    /// <summary>
    /// The level before each section: section k holds the levels after locationLevelNumber[k].
    /// Only sections whose levels all exist are listed.
    /// </summary>
    public List<int> locationLevelNumber = new List<int>();

    private GameObject locationPrefab;
    private List<MapLocation> locations = new List<MapLocation>();

    void Awake()
    {
        main = this;
        locationPrefab = Resources.Load<GameObject>("Prefabs/MapLocation");
        int size = locationPrefab.transform.Find("Buttons").childCount;
        for (int first = 0; LevelDataManager.main.GetLevelData(first + size) != null; first += size)
        {
            locationLevelNumber.Add(first);
        }
    }

    void Start()
    {
        // The section holding the current level, centred in the map camera's view.
        int number = locationLevelNumber.Count - 1;
        while (number > 0 && locationLevelNumber[number] >= InitScript.GetCurrentLevel())
        {
            number--;
        }
        MapLocation location = CreateLocation(number);
        if (location != null)
        {
            Vector3 center = Camera.main.transform.position;
            location.transform.position = new Vector3(center.x, center.y, 0);
        }
    }

    void OnDestroy()
    {
        if (main == this)
        {
            main = null;
        }
    }

    public void AddLocation(MapLocation location)
    {
        locations.Add(location);
    }

    public void RemoveLocation(MapLocation location)
    {
        locations.Remove(location);
    }

    /// <summary>
    /// 0 when the point is inside the map camera's view, -1 below it, 1 above it.
    /// </summary>
    public int IsVisible(Transform point)
    {
        Camera cam = Camera.main;
        float y = point.position.y - cam.transform.position.y;
        if (y < -cam.orthographicSize)
        {
            return -1;
        }
        if (y > cam.orthographicSize)
        {
            return 1;
        }
        return 0;
    }

    public MapLocation ShowNextLocation(MapLocation location)
    {
        MapLocation next = FindLocation(location.number + 1);
        if (next == null)
        {
            next = CreateLocation(location.number + 1);
            if (next != null)
            {
                Join(next, next.previousLocationConnector, location.nextLocationConnector);
            }
        }
        return next;
    }

    public MapLocation ShowPreviousLocation(MapLocation location)
    {
        MapLocation previous = FindLocation(location.number - 1);
        if (previous == null)
        {
            previous = CreateLocation(location.number - 1);
            if (previous != null)
            {
                Join(previous, previous.nextLocationConnector, location.previousLocationConnector);
            }
        }
        return previous;
    }

    MapLocation FindLocation(int number)
    {
        foreach (MapLocation location in locations)
        {
            if (location.number == number)
            {
                return location;
            }
        }
        return null;
    }

    /// <summary>
    /// Section number under the map, or null when its levels do not exist.
    /// </summary>
    MapLocation CreateLocation(int number)
    {
        if (number < 0 || number >= locationLevelNumber.Count)
        {
            return null;
        }
        // number is copied into the new section, whose Awake reads it to number its buttons.
        MapLocation template = locationPrefab.GetComponent<MapLocation>();
        template.number = number;
        MapLocation location = Instantiate(template, transform);
        location.name = "Location" + (number + 1);
        return location;
    }

    /// <summary>
    /// Moves the section so that its connector lies on the other section's connector.
    /// </summary>
    void Join(MapLocation location, Transform connector, Transform joint)
    {
        location.transform.position = joint.position - (connector.position - location.transform.position);
    }
}
