// Scene 2, "Scene1": the rest phase's menus on the home base.
using System;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class HomeMenus
{
    public static void Build(GameObject cam)
    {
    }
}
