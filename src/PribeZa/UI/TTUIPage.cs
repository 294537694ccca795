using System.Collections.Generic;
using UnityEngine;

namespace PribeZa.UI
{
    /// <summary>
    /// A page of the game's UI: a plain object with a view loaded from Resources "UI/" + its class
    /// name and put under TTUIRoot's layer for its type. Each page class has one instance, made the first time it
    /// is shown and kept in allPages by class name; its view is loaded again when it was destroyed.
    /// </summary>
    public class TTUIPage : IView
    {
        /// <summary>
        /// Length of a page's hide fade, in seconds.
        /// </summary>
        public const float HIDE_TIME = 0.2f;

        /// <summary>
        /// Step of the pages' show sequences, in seconds.
        /// </summary>
        public const float TWEEN_SPEED = 0.3f;

        public static Dictionary<string, TTUIPage> allPages = new Dictionary<string, TTUIPage>();

        public GameObject gameObject;
        public Transform transform;

        /// <summary>
        /// The page shown last, and the pages a HideOther page closed when it was shown.
        /// </summary>
        private static TTUIPage m_LastShown;
        private List<TTUIPage> m_ClosedPages = new List<TTUIPage>();

        private UIType m_Type;
        private UIMode m_Mode;
        private UICollider m_Collider;

        public TTUIPage(UIType type, UIMode mode, UICollider collider)
        {
            m_Type = type;
            m_Mode = mode;
            m_Collider = collider;
        }

        /// <summary>
        /// Runs once each time the view is loaded, before the first Active.
        /// </summary>
        public virtual void Awake(GameObject go)
        {
            gameObject = go;
            transform = go.transform;
        }

        /// <summary>
        /// Shows the view in front of the other views of its layer.
        /// </summary>
        public virtual void Active()
        {
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
        }

        /// <summary>
        /// A HideOther page that is still the last shown brings back the pages it closed.
        /// </summary>
        public virtual void Hide()
        {
            gameObject.SetActive(false);
            List<TTUIPage> closed = m_ClosedPages;
            m_ClosedPages = new List<TTUIPage>();
            if (m_LastShown != this)
            {
                return;
            }
            for (int i = 0; i < closed.Count; i++)
            {
                if (closed[i].gameObject != null && !closed[i].isActive())
                {
                    closed[i].Active();
                    closed[i].Refresh();
                }
            }
        }

        public virtual void Refresh()
        {
        }

        public virtual void OnMessage(IMessage message)
        {
        }

        /// <summary>
        /// True while the view exists and is shown.
        /// </summary>
        public bool isActive()
        {
            return gameObject != null && gameObject.activeSelf;
        }

        public static void ShowPage<T>() where T : TTUIPage, new()
        {
            GetPage<T>().Show();
        }

        public static void ClosePage<T>() where T : TTUIPage
        {
            TTUIPage page;
            if (allPages.TryGetValue(typeof(T).Name, out page))
            {
                ClosePage(page);
            }
        }

        /// <summary>
        /// Hides the page when it is shown; a page never shown or whose view is gone is left alone.
        /// </summary>
        public static void ClosePage(TTUIPage page)
        {
            if (page != null && page.isActive())
            {
                page.Hide();
            }
        }

        /// <summary>
        /// The page of that class; a page never shown is made here, without a view, so that callers
        /// can ask whether it is active.
        /// </summary>
        public static T GetPage<T>() where T : TTUIPage, new()
        {
            string name = typeof(T).Name;
            TTUIPage page;
            if (!allPages.TryGetValue(name, out page))
            {
                page = new T();
                allPages.Add(name, page);
            }
            return page as T;
        }

        /// <summary>
        /// Loads the view when there is none (it starts hidden until Active), closes the other pages
        /// for a HideOther page, then Active and Refresh.
        /// </summary>
        private void Show()
        {
            if (gameObject == null)
            {
                GameObject prefab = Resources.Load<GameObject>("UI/" + GetType().Name);
                GameObject go = Object.Instantiate(prefab, TTUIRoot.Instance.GetLayer(m_Type));
                go.SetActive(false);
                gameObject = go;
                transform = go.transform;
                Awake(go);
            }

            if (m_Mode == UIMode.HideOther)
            {
                List<TTUIPage> pages = new List<TTUIPage>(allPages.Values);
                for (int i = 0; i < pages.Count; i++)
                {
                    if (pages[i] != this && pages[i].isActive())
                    {
                        m_ClosedPages.Add(pages[i]);
                        ClosePage(pages[i]);
                    }
                }
            }

            m_LastShown = this;
            Active();
            Refresh();
        }
    }
}
