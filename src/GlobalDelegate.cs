using System;
using FruitGarden;
using UnityEngine;

/// <summary>
/// Game-wide hooks: the button click sound, and events when a piece is hit from inside (crushed) or
/// from outside (by a neighbour).
/// </summary>
public static class GlobalDelegate
{
    public static event Action<Item> ItemInterCrashed;
    public static event Action<Item> ItemExterCrashed;

    /// <summary>
    /// Plays the click sound (when there is a sound manager and effects are on).
    /// </summary>
    public static void OnButtonClick()
    {
        SoundManager soundManager = AppFacade.Instance.GetManager<SoundManager>("SoundManager");
        if (soundManager != null)
        {
            soundManager.Play("Sounds/sound_click", Vector3.zero, 1f, true);
        }
    }

    public static void OnItemInterCrash(Item item)
    {
        if (ItemInterCrashed != null)
        {
            ItemInterCrashed(item);
        }
    }

    public static void OnItemExterCrash(Item item)
    {
        if (ItemExterCrashed != null)
        {
            ItemExterCrashed(item);
        }
    }
}
