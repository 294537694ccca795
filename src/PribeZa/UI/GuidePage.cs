/*
 * A tutorial popup whose position and pictures come from a "DO_GUIDE" message. It hides only after
 * its hide animation finishes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PribeZa.UI
{
    /// <summary>
    /// 教程弹框页
    /// </summary>
    public class GuidePage : GamePage
    {
        private RectTransform frame;
        private Image content;
        private Image text;

        protected string[] m_MessageList = { "DO_GUIDE" };

        public GuidePage() : base(UIType.Normal, UIMode.DoNothing, UICollider.None)
        {
        }

        public override void Awake(GameObject go)
        {
            Controller.Instance.RegisterViewCommand(this, m_MessageList);
            frame = (RectTransform)transform.Find("Frame");
            content = transform.Find("Frame/Content").GetComponent<Image>();
            text = transform.Find("Frame/Text").GetComponent<Image>();
        }

        public override void OnMessage(IMessage message)
        {
            switch (message.Name)
            {
                case "DO_GUIDE":
                    LevelGuideData info = (LevelGuideData)message.Body;
                    frame.anchoredPosition = new Vector2(info.pagePoint.x, info.pagePoint.y);
                    // Sprites load from Resources under "Textures/" plus the name given in the
                    // message. SetNativeSize then resizes each image to its sprite, so pictures of
                    // different sizes aren't stretched.
                    content.sprite = Resources.Load<Sprite>("Textures/" + info.imageUrl);
                    content.SetNativeSize();
                    text.sprite = Resources.Load<Sprite>("Textures/" + info.textUrl);
                    text.SetNativeSize();
                    break;
            }
        }

        public override void Active()
        {
            base.Active();
        }

        public override void Hide()
        {
            // base.Hide runs inside the callback, so the page stays up until onHide's animation
            // calls back.
            onHide(transform as RectTransform, () =>
            {
                base.Hide();
            });
        }
    }
}
