/*
 * Runs a pop-up loading page built with a background collider. OnMessage passes each message to
 * the base handler and then takes no action of its own, for "LEVEL_PRELOAD_PROGRESS" or any other
 * name.
 */
using UnityEngine;
using FruitGarden;

namespace PribeZa.UI
{
    public class LoadingPage : GamePage
    {
        string[] m_MessageList = new string[]
        {
            "LEVEL_PRELOAD_PROGRESS",
        };

        public LoadingPage() : base(UIType.PopUp, UIMode.DoNothing, UICollider.WithBg)
        {
        }

        public override void Awake(GameObject go)
        {
            base.Awake(go);
        }

        public override void OnMessage(IMessage message)
        {
            base.OnMessage(message);
            switch (message.Name)
            {
                case "LEVEL_PRELOAD_PROGRESS":
                    break;
                default:
                    break;
            }
        }
    }
}
