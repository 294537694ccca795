using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's facade: creates the managers, keeps them by name, runs commands and sends messages to the
/// registered views.
/// </summary>
public class AppFacade
{
    private static AppFacade _instance;

    private Dictionary<string, Component> m_Managers = new Dictionary<string, Component>();
    private Dictionary<string, Type> m_Commands = new Dictionary<string, Type>();

    public static AppFacade Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AppFacade();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Creates the managers on the GameManager object in the order they depend on each other (events
    /// first, as PowerManager fires them when it wakes; preload before the level data adds itself to
    /// it), then the head image view and the StartGame command.
    /// </summary>
    public void StartUp()
    {
        AddManager<EventManager>("EventManager");
        AddManager<PreLoadManager>("PreLoadManager");
        AddManager<SDKManager>("SDKManager");
        AddManager<TapperEventManager>("TapperEventManager");
        AddManager<SoundManager>("SoundManager");
        AddManager<DataManager>("DataManager");
        AddManager<IAPManager>(ManagerName.IAPManager);
        AddManager<PowerManager>("PowerManager");
        AddManager<LevelDataManager>("LevelDataManager");
        AddManager<GiftPackageComponent>("GiftPackageComponent");

        if (HeadImage.main == null)
        {
            GameObject gameManager = GameObject.Find("GameManager");
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/HeadImage"), gameManager.transform);
        }

        RegisterCommand("StartGame", typeof(StartGameCommand));
    }

    /// <summary>
    /// Adds the manager to the GameManager object and registers it under the name; a live manager
    /// already registered under the name is kept and returned.
    /// </summary>
    public T AddManager<T>(string name) where T : Component
    {
        T manager = GetManager<T>(name);
        if (manager == null)
        {
            manager = GameObject.Find("GameManager").AddComponent<T>();
            m_Managers[name] = manager;
        }
        return manager;
    }

    /// <summary>
    /// The manager registered under the name, or null when there is none or it was destroyed.
    /// </summary>
    public T GetManager<T>(string name) where T : Component
    {
        Component manager;
        if (m_Managers.TryGetValue(name, out manager))
        {
            if (manager != null)
            {
                return manager as T;
            }
            m_Managers.Remove(name);
        }
        return null;
    }

    public void RegisterCommand(string name, Type commandType)
    {
        m_Commands[name] = commandType;
    }

    public void RemoveCommand(string name)
    {
        m_Commands.Remove(name);
    }

    /// <summary>
    /// Runs a new instance of the command registered under the name, then delivers the message to the
    /// views registered for it.
    /// </summary>
    public void SendMessageCommand(string name, object body = null)
    {
        IMessage message = new Message(name, body);
        Type commandType;
        if (m_Commands.TryGetValue(name, out commandType))
        {
            ICommand command = (ICommand)Activator.CreateInstance(commandType);
            command.Execute(message);
        }
        Controller.Instance.NotifyViews(message);
    }
}
