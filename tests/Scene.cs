using System;
using UnityEngine;
using Xunit;

// The engine stand-in is global, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a new run of the engine stand-in, with its own save folder.</summary>
public abstract class Scene
{
    protected Scene() { UnityHost.Reset(); }

    protected static int FreePort()
    {
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>Starts the game server stand-in on a free loopback port; answers its root URL.</summary>
    protected static string StartServer(string dataFolder, double clockOffset = 0)
    {
        var port = FreePort();
        GameServer.Start(port, dataFolder, clockOffset);
        return "http://127.0.0.1:" + port + "/";
    }

    /// <summary>An inactive object with components; the test sets fields, then activates it as a scene load does.</summary>
    protected static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent.transform);
        foreach (var t in components) go.AddComponent(t);
        return go;
    }
}
