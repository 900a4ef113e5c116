// Stand-in for PUN classic's PunRPC attribute (global namespace); plain C#, no network.
using System;

/// <summary>
/// Marks a method that PhotonView.RPC may call by name.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}
