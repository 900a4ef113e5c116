// Stand-in for PUN classic's PhotonView (global namespace); plain C#, no network.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The network identity of an object. With one client, an RPC is a direct call of the [PunRPC]
/// method on this object's scripts.
/// </summary>
public class PhotonView : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Offline, the one client owns every view; with no connection at all, no view is its own.
    /// </summary>
    public bool isMine
    {
        get { return PhotonNetwork.offlineMode; }
    }

    /// <summary>
    /// Calls, at once, the [PunRPC] method of that name on every script of this object that has
    /// one (any access level, the most-derived declaration whose parameters fit). A method that
    /// returns IEnumerator is started as a coroutine of its script. Every target is this client.
    /// </summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (parameters == null)
        {
            parameters = new object[0];
        }

        int receivers = 0;
        foreach (UnityEngine.MonoBehaviour script in gameObject.GetComponents<UnityEngine.MonoBehaviour>())
        {
            MethodInfo method = FindRpcMethod(script.GetType(), methodName, parameters);
            if (method == null)
            {
                continue;
            }

            receivers++;
            object result = method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, parameters, null);
            IEnumerator routine = result as IEnumerator;
            if (routine != null)
            {
                script.StartCoroutine(routine);
            }
        }

        if (receivers == 0)
        {
            Debug.Log("PhotonView on " + gameObject.name + " has no [PunRPC] method \"" + methodName + "\" for the " + parameters.Length + " argument(s) given.");
        }
    }

    private static MethodInfo FindRpcMethod(Type type, string methodName, object[] parameters)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        for (Type t = type; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
        {
            foreach (MethodInfo method in t.GetMethods(flags))
            {
                if (method.Name == methodName && Attribute.IsDefined(method, typeof(PunRPC), true) && Fits(method.GetParameters(), parameters))
                {
                    return method;
                }
            }
        }
        return null;
    }

    private static bool Fits(ParameterInfo[] declared, object[] values)
    {
        if (declared.Length != values.Length)
        {
            return false;
        }
        for (int i = 0; i < declared.Length; i++)
        {
            Type type = declared[i].ParameterType;
            bool fits = values[i] == null
                ? !type.IsValueType || Nullable.GetUnderlyingType(type) != null
                : type.IsInstanceOfType(values[i]);
            if (!fits)
            {
                return false;
            }
        }
        return true;
    }
}
