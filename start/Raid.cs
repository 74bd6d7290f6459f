// Scene 5, "Raid": the party's raid on a city.
using System;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class Raid
{
    public static void Scene()
    {
        var cam = Camera(typeof(SQL), typeof(Names), typeof(NewRaid), typeof(RoomCheck));
        Wire();
    }
}
