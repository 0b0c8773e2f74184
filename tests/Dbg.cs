using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class Dbg : Play
{
    readonly ITestOutputHelper o; public Dbg(ITestOutputHelper o) { this.o = o; }
    [Fact] public void D()
    {
        PlayerPrefs.SetString("version", "0.9");
        Run("scene Menu", "wait 2", "click Menu OnStart");
        Run("wait 1.1", "click Menu OnStart");
        Run("click Menu Impossible", "key Escape");
        foreach (var g in Object.FindObjectsOfType<GameObject>()) o.WriteLine(g.name + " " + g.activeInHierarchy);
        o.WriteLine("find " + (Find("Story") == null)+ (Find("ExitPopup") == null));
    }
}
