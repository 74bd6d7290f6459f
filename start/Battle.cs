// Scene 8, "Battle": the party meets other survivors on the way home.
using System;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class Battle
{
    public static void Scene()
    {
        var cam = Camera(typeof(SQL), typeof(Names), typeof(BattleScript), typeof(BattleCheck), typeof(Translate4));
        Wire();
    }
}
