using UnityEngine;

namespace PribeZa.UI
{
    /// <summary>
    /// The "UIRoot" object the pages' views live under, with the Normal, Fixed and PopUp layers (in that
    /// order, so pop-ups come last) and the UI camera. Made on first use and made again when destroyed.
    /// </summary>
    public class TTUIRoot : MonoBehaviour
    {
        private static TTUIRoot m_Instance;

        public Transform root;
        public Transform normalRoot;
        public Transform fixedRoot;
        public Transform popupRoot;
        public Camera uiCamera;

        public static TTUIRoot Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    GameObject go = new GameObject("UIRoot");
                    m_Instance = go.AddComponent<TTUIRoot>();
                    m_Instance.root = go.transform;
                    m_Instance.uiCamera = go.AddComponent<Camera>();
                    m_Instance.normalRoot = CreateLayer(go.transform, "Normal");
                    m_Instance.fixedRoot = CreateLayer(go.transform, "Fixed");
                    m_Instance.popupRoot = CreateLayer(go.transform, "PopUp");
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// The layer a page of this type goes under.
        /// </summary>
        public Transform GetLayer(UIType type)
        {
            switch (type)
            {
                case UIType.Fixed:
                    return fixedRoot;
                case UIType.PopUp:
                    return popupRoot;
                default:
                    return normalRoot;
            }
        }

        private static Transform CreateLayer(Transform parent, string name)
        {
            GameObject layer = new GameObject(name);
            layer.transform.SetParent(parent, false);
            return layer.transform;
        }
    }
}
