using System;
using UnityEngine;
using UnityEngine.UI;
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

    protected static T Get<T>(string name)
    {
        return Find(name).GetComponent<T>();
    }

    protected static bool On(string name)
    {
        return Find(name) != null && Find(name).activeInHierarchy;
    }

    protected static string Txt(string name)
    {
        return Get<Text>(name).text;
    }

    protected static bool Plays(string name, string state)
    {
        return Get<Animator>(name).GetCurrentAnimatorStateInfo(0).IsName(state);
    }

    /// <summary>Frames until done holds, at most that many seconds.</summary>
    protected static void Until(Func<bool> done, float seconds = 150)
    {
        for (float t = 0; t < seconds && !done(); t += 0.02f) Host.Frame();
        Assert.True(done());
    }
}
