/*
 * Keeps one-shot named actions: Set stores a non-null action only if its key is free, and Get
 * removes the action before running it, so each one runs at most once.
 */
using System.Collections.Generic;
using UnityEngine;

public class OrderManager : MonoBehaviour
{
    static Dictionary<string, System.Action> Orders = new Dictionary<string, System.Action>();
    public static void Set(string k, System.Action a)
    {
        if (a != null && !Orders.ContainsKey(k))
        {
            Orders[k] = a;
        }
    }

    public static void Get(string k)
    {
        System.Action a = null;
        if (Orders.TryGetValue(k, out a))
        {
            // Removing first lets the action register the same key again while it runs.
            Orders.Remove(k);
            if (a != null)
            {
                a();
            }
        }
    }
}
