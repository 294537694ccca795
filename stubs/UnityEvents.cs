// Stand-in for Unity's UnityEngine.Events (UnityEvent, UnityAction), written for this project from
// its callers; no maker's code. Persistent listeners (saved in views) are called by method name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase : ISerializedCopy
    {
        private class PersistentCall
        {
            public UnityEngine.Object target;
            public string methodName;
        }

        private List<PersistentCall> persistent = new List<PersistentCall>();
        private List<Delegate> runtime = new List<Delegate>();

        internal void AddPersistentListener(UnityEngine.Object target, string methodName)
        {
            persistent.Add(new PersistentCall { target = target, methodName = methodName });
        }

        object ISerializedCopy.Copy(Func<object, object> remap)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var call in persistent)
            {
                copy.AddPersistentListener((UnityEngine.Object)remap(call.target), call.methodName);
            }
            return copy;
        }

        private protected void AddCall(Delegate call)
        {
            runtime.Add(call);
        }

        // Persistent listeners first, then a snapshot of the run-time ones (as Unity orders them).
        private protected Delegate[] InvokePersistent(object[] args)
        {
            foreach (var call in persistent.ToArray())
            {
                if (call.target == null)
                {
                    continue;
                }
                MethodInfo method = FindMethod(call.target.GetType(), call.methodName, args.Length);
                if (method == null)
                {
                    Debug.LogError("UnityEvent: no method " + call.methodName + " on " + call.target.GetType().Name);
                    continue;
                }
                method.Invoke(call.target, BindingFlags.DoNotWrapExceptions, null,
                    method.GetParameters().Length == 0 ? null : args, null);
            }
            return runtime.ToArray();
        }

        // A method with the event's arguments, else one without arguments; any access level.
        private static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            MethodInfo none = null;
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name)
                    {
                        continue;
                    }
                    int count = m.GetParameters().Length;
                    if (count == argCount)
                    {
                        return m;
                    }
                    if (count == 0 && none == null)
                    {
                        none = m;
                    }
                }
            }
            return none;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void Invoke()
        {
            foreach (var call in InvokePersistent(new object[0]))
            {
                ((UnityAction)call)();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void Invoke(T0 arg0)
        {
            foreach (var call in InvokePersistent(new object[] { arg0 }))
            {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }

    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (var call in InvokePersistent(new object[] { arg0, arg1 }))
            {
                ((UnityAction<T0, T1>)call)(arg0, arg1);
            }
        }
    }
}
