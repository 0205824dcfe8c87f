// Stand-in for NGUI (EventDelegate): a callback or a method found by name on a target, run by buttons, toggles and tweens.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    public class Parameter
    {
        public object obj;
        public Type expectedType = typeof(void);
    }

    public Parameter[] parameters;

    Callback callback;
    MonoBehaviour target;
    MethodInfo method;

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        parameters = new Parameter[method.GetParameters().Length];
        for (int i = 0; i < parameters.Length; i++) parameters[i] = new Parameter();
    }

    public void Execute()
    {
        if (callback != null)
        {
            callback();
        }
        else if (target != null)
        {
            object[] args = new object[parameters.Length];
            for (int i = 0; i < args.Length; i++) args[i] = parameters[i].obj;
            method.Invoke(target, args);
        }
    }

    // By index, so a delegate may add to or clear the list while it runs.
    public static void Execute(List<EventDelegate> list)
    {
        for (int i = 0; i < list.Count; i++) list[i].Execute();
    }
}
