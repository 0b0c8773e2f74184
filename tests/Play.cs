using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the host anew, as the example starts it: scenes and prefabs registered, nothing loaded.</summary>
public abstract class Play
{
    protected Play()
    {
        Host.Reset();
        Host.Seed(1);
        Firebase.Analytics.FirebaseAnalytics.Events.Clear();
        Scenes.Register();
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines) Program.Run(line);
    }

    protected static GameObject Find(string name)
    {
        return Scenes.Find(name);
    }
}
