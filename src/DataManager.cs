/*
 * Loads the text asset Config/ItemConfig from Resources and deserializes its JSON into
 * ItemConfigs, a dictionary of FruitGarden.ItemConfig keyed by string. Start runs this once
 * through Initialize.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.Collections.Generic;

public class DataManager : Manager
{
    public Dictionary<string, FruitGarden.ItemConfig> ItemConfigs;

    // Use this for initialization
    void Start()
    {
        Initialize();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Initialize()
    {
        TextAsset jsonFile = Resources.Load<TextAsset>("Config/ItemConfig");
        ItemConfigs = JsonConvert.DeserializeObject<Dictionary<string, FruitGarden.ItemConfig>>(jsonFile.text);
        foreach (KeyValuePair<string, FruitGarden.ItemConfig> kp in ItemConfigs)
        {
        }
    }
}
