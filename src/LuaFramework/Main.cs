/*
 * Starts the application facade once, when this component's Start runs.
 */
using UnityEngine;

namespace LuaFramework {
    public class Main : MonoBehaviour {

        void Start() {
            AppFacade.Instance.StartUp();
        }
    }
}
