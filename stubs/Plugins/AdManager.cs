// Ad service stand-in: never ready, shows nothing, unless a test sets `ready`.
using System;

public static class AdManager
{
    public static bool ready;

    public static bool IsReady() => ready;

    public static void ShowRewardVideo(Action done, Action failed)
    {
        if (ready) done?.Invoke();
        else failed?.Invoke();
    }
}
