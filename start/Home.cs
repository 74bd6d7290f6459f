// Scene 2, "Scene1": the home base.
using System;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class Home
{
    public static void Scene1()
    {
        var cam = Camera(typeof(SQL), typeof(Names), typeof(Translate3), typeof(DataLoad), typeof(DaysTimer), typeof(InGameUI), typeof(Spawn));
        HomeMenus.Build(cam);
        Wire();
    }
}
