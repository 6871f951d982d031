// Stand-ins for the outside code the game calls besides Unity, written from those calls:
// Boo.Lang (the callable interface of the UnityScript runtime), iTween (a small real tween),
// Assets.SimpleAndroidNotifications (device notifications: kept in a list) and
// UnityEngine.Advertisements (an ad service: an ad is shown as the app going to the background and back).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandIn;

namespace Boo.Lang
{
    public interface ICallable { object Call(object[] args); }
}

public static class iTween
{
    sealed class Tween { public Transform t; public bool rotate; public Vector3 from, to; public float time, length; }
    static readonly List<Tween> tweens = new List<Tween>();

    public static void MoveTo(GameObject target, Vector3 position, float time) => Add(target, false, position, time);
    public static void RotateTo(GameObject target, Vector3 rotation, float time) => Add(target, true, rotation, time);

    static void Add(GameObject g, bool rotate, Vector3 to, float time)
    {
        if (g == null) return;
        tweens.RemoveAll(x => x.t == g.transform && x.rotate == rotate);
        Vector3 from = rotate ? g.transform.eulerAngles : g.transform.position;
        if (rotate) for (int i = 0; i < 3; i++) { float d = (to[i] - from[i]) % 360; if (d > 180) d -= 360; if (d < -180) d += 360; from[i] = to[i] - d; }
        tweens.Add(new Tween { t = g.transform, rotate = rotate, from = from, to = to, length = Math.Max(time, 1e-4f) });
    }

    internal static void StepAll(float dt)
    {
        foreach (Tween w in tweens.ToList())
        {
            w.time += dt;
            if (w.t == null) { tweens.Remove(w); continue; }
            float k = Mathf.Clamp01(w.time / w.length);
            k = k * k * (3 - 2 * k);
            Vector3 v = Vector3.Lerp(w.from, w.to, k);
            if (w.rotate) w.t.eulerAngles = v; else w.t.position = v;
            if (w.time >= w.length) tweens.Remove(w);
        }
    }
    internal static void Clear() => tweens.Clear();
}

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell, Clock, Event, Heart, Message, Star }

    public static class NotificationManager
    {
        /// <summary>The scheduled notifications: delay, title, text (the host prints them).</summary>
        public static readonly List<(TimeSpan delay, string title, string text)> Scheduled = new List<(TimeSpan, string, string)>();
        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
        {
            Scheduled.Add((delay, title, message));
            return Scheduled.Count;
        }
        public static void CancelAll() => Scheduled.Clear();
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }
        public static void Initialize(string gameId) { isInitialized = true; }
        public static bool IsReady() => isInitialized;
        /// <summary>A full-screen ad covers the app: it goes to the background and comes back.</summary>
        public static void Show()
        {
            Engine.Broadcast("OnApplicationPause", true);
            Engine.Broadcast("OnApplicationPause", false);
        }
    }
}

namespace UnityEngine.EventSystems
{
    // Named by the game's using directives only; no member of it is called.
    internal static class Namespace { }
}
