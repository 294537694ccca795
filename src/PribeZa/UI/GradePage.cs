/*
 * A plain page that registers with the controller for no messages, so OnMessage never matches a
 * name; its free-button handler only hides it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PribeZa.UI
{
    public class GradePage : TTUIPage
    {
        string[] m_MessageList = { };

        Button button_free;

        public GradePage() : base(UIType.Normal, UIMode.DoNothing, UICollider.None)
        {
        }

        public override void Awake(GameObject go)
        {
            Controller.Instance.RegisterViewCommand(this, m_MessageList);
        }

        public override void OnMessage(IMessage message)
        {
            switch (message.Name)
            {

            }
        }

        public override void Active()
        {
            base.Active();
        }

        void OnFreeClick()
        {
            Hide();
        }
    }
}
