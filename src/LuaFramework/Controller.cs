using System.Collections.Generic;
using PribeZa.UI;

/// <summary>
/// Delivers messages to the views registered for their names. A view registered twice for a name gets
/// a message once; a destroyed MonoBehaviour view, or a page whose view was destroyed, is dropped and
/// never called.
/// </summary>
public class Controller
{
    private static Controller _instance;

    private Dictionary<string, List<IView>> m_ViewMap = new Dictionary<string, List<IView>>();

    public static Controller Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Controller();
            }
            return _instance;
        }
    }

    public void RegisterViewCommand(IView view, params string[] names)
    {
        for (int i = 0; i < names.Length; i++)
        {
            List<IView> views;
            if (!m_ViewMap.TryGetValue(names[i], out views))
            {
                views = new List<IView>();
                m_ViewMap.Add(names[i], views);
            }
            views.RemoveAll(v => !IsAlive(v));
            if (!views.Contains(view))
            {
                views.Add(view);
            }
        }
    }

    /// <summary>
    /// Calls OnMessage on every live view registered for the message's name, in registration order.
    /// A view destroyed by an earlier one during the delivery is skipped.
    /// </summary>
    public void NotifyViews(IMessage message)
    {
        List<IView> views;
        if (!m_ViewMap.TryGetValue(message.Name, out views))
        {
            return;
        }
        views.RemoveAll(v => !IsAlive(v));
        List<IView> receivers = new List<IView>(views);
        for (int i = 0; i < receivers.Count; i++)
        {
            if (IsAlive(receivers[i]))
            {
                receivers[i].OnMessage(message);
            }
        }
    }

    private static bool IsAlive(IView view)
    {
        if (view is UnityEngine.Object)
        {
            // Unity's equality: a destroyed object equals null.
            return (UnityEngine.Object)view != null;
        }
        TTUIPage page = view as TTUIPage;
        if (page != null)
        {
            return page.gameObject != null;
        }
        return true;
    }
}
