/*
 * Plain data holders for timers. TimerInfo tracks a tick count and stop and delete flags for a
 * target and class name. TimerEvent holds a callback with its argument, delay, repeat count and
 * remaining time.
 */
using System;
using UnityEngine;

namespace LuaFramework {
    public class TimerInfo {

        public long tick;
        public bool stop;
        public bool delete;
        public UnityEngine.Object target;
        public string className;

        /// <summary>
        /// tick and stop keep their default values of 0 and false.
        /// </summary>
        public TimerInfo(string className,UnityEngine.Object target) {
            this.className = className;
            this.target = target;
            delete = false;
        }
    }

    public class TimerEvent
    {
        public System.Action<object> callback;
        public int count;
        public float delay;
        public object arg;
        public float remain;
        /// <summary>
        /// With the defaults, delay is 0 and count is 1.
        /// </summary>
        public TimerEvent(System.Action<object> callback, object arg , float delay = 0, int count = 1) {
            this.arg = arg;
            this.callback = callback;
            this.delay = delay;
            this.count = count;
            // remain starts equal to delay, so the first countdown covers the full delay.
            this.remain = delay;
        }
    }
}
