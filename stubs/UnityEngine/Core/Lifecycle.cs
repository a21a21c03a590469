// Stand-in for the Unity engine: the scene's objects and their lifecycle messages (Awake, OnEnable, Start, OnDisable, OnDestroy).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        /// <summary>Every live engine object, assets included (for FindObjectsOfTypeAll).</summary>
        internal static readonly HashSet<Object> All = new HashSet<Object>();
        internal static readonly List<MonoBehaviour> Scripts = new List<MonoBehaviour>();
        private static readonly List<Object> PendingDestroy = new List<Object>();

        /// <summary>While above zero, new objects are assets (prefabs loaded from Resources), not scene objects.</summary>
        internal static int BuildingAsset;

        /// <summary>While above zero, added components get no Awake/OnEnable (Instantiate sends them once the copy is complete).</summary>
        internal static int Suspended;

        /// <summary>Ends the world as Unity ends a scene it unloads: its scripts get OnDisable and OnDestroy.</summary>
        internal static void Reset()
        {
            foreach (var script in Scripts.ToArray()) Sleep(script);
            foreach (var script in Scripts.ToArray())
                if (script.Awoken) Messages.Send(script, "OnDestroy");
            lock (All)
            {
                foreach (var obj in All) obj.Destroyed = true;
                All.Clear();
            }
            Scripts.Clear();
            PendingDestroy.Clear();
            BuildingAsset = 0;
            Suspended = 0;
        }

        internal static bool IsLive(GameObject go) => !go.IsAsset && go.activeInHierarchy;

        /// <summary>A component was added: a script on a live object wakes at once.</summary>
        internal static void Added(Component component)
        {
            if (!(component is MonoBehaviour script) || component.gameObject.IsAsset) return;
            Scripts.Add(script);
            if (Suspended == 0 && component.gameObject.activeInHierarchy) Wake(script);
        }

        private static void Wake(MonoBehaviour script)
        {
            if (!script.Awoken)
            {
                script.Awoken = true;
                Messages.Send(script, "Awake");
            }
            if (script.enabled && !script.Live && !script.Destroyed && script.gameObject.activeInHierarchy)
            {
                script.Live = true;
                Messages.Send(script, "OnEnable");
            }
        }

        private static void Sleep(MonoBehaviour script)
        {
            if (!script.Live) return;
            script.Live = false;
            Messages.Send(script, "OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour script)
        {
            if (script.gameObject.IsAsset || !script.gameObject.activeInHierarchy || !script.Awoken) return;
            if (script.enabled) Wake(script);
            else Sleep(script);
        }

        /// <summary>The object's activeInHierarchy turned on or off: wake or put to sleep the scripts below it.</summary>
        internal static void ActiveChanged(GameObject go)
        {
            if (go.IsAsset || Suspended > 0) return;
            bool active = go.activeInHierarchy;
            foreach (var script in ScriptsBelow(go, active)) 
                if (active) Wake(script);
                else
                {
                    Sleep(script);
                    Coroutines.StopAll(script);
                }
        }

        /// <summary>The scripts of an object and its children, skipping inactive branches when waking.</summary>
        internal static List<MonoBehaviour> ScriptsBelow(GameObject go, bool activeOnly)
        {
            var found = new List<MonoBehaviour>();
            Collect(go.transform, activeOnly, found);
            return found;
        }

        private static void Collect(Transform t, bool activeOnly, List<MonoBehaviour> found)
        {
            if (activeOnly && !t.gameObject.activeSelf) return;
            foreach (var c in t.gameObject.Components.ToArray())
                if (c is MonoBehaviour script) found.Add(script);
            for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), activeOnly, found);
        }

        /// <summary>Sends Start to the scripts that are awake and enabled and have not started yet.</summary>
        internal static void StartPending()
        {
            foreach (var script in Scripts.ToArray())
                if (!script.Started && script.Live)
                {
                    script.Started = true;
                    Messages.Send(script, "Start");
                }
        }

        /// <summary>Sends a per-frame message to every started, enabled script on an active object.</summary>
        internal static void Broadcast(string message)
        {
            foreach (var script in Scripts.ToArray())
                if (script.Started && script.Live && Messages.Has(script, message))
                    Messages.Send(script, message);
        }

        /// <summary>Sends an application message (quit) to every script on an active object.</summary>
        internal static void BroadcastAll(string message)
        {
            foreach (var script in Scripts.ToArray())
                if (!script.Destroyed && script.gameObject.activeInHierarchy)
                    Messages.Send(script, message);
        }

        internal static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is Component c && !(obj is Transform) && c.gameObject.IsAsset || obj is GameObject g && g.IsAsset) return;
            if (!PendingDestroy.Contains(obj)) PendingDestroy.Add(obj);
        }

        internal static void DestroyPending()
        {
            while (PendingDestroy.Count > 0)
            {
                var batch = PendingDestroy.ToArray();
                PendingDestroy.Clear();
                foreach (var obj in batch) DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            switch (obj)
            {
                case GameObject go:
                    var scripts = ScriptsBelow(go, false);
                    foreach (var s in scripts) Sleep(s);
                    foreach (var s in scripts)
                        if (s.Awoken) Messages.Send(s, "OnDestroy");
                    go.transform.DetachFromParent();
                    MarkDestroyed(go.transform);
                    break;
                case Transform _:
                    break;
                case Component component:
                    if (component is MonoBehaviour script)
                    {
                        Sleep(script);
                        if (script.Awoken) Messages.Send(script, "OnDestroy");
                    }
                    component.gameObject.Components.Remove(component);
                    Forget(component);
                    break;
                default:
                    Forget(obj);
                    break;
            }
        }

        private static void MarkDestroyed(Transform t)
        {
            foreach (var c in t.gameObject.Components.ToArray()) Forget(c);
            Forget(t.gameObject);
            for (int i = 0; i < t.childCount; i++) MarkDestroyed(t.GetChild(i));
        }

        private static void Forget(Object obj)
        {
            obj.Destroyed = true;
            lock (All) All.Remove(obj);
            if (obj is Component c) c.Detach();
            if (obj is MonoBehaviour script)
            {
                Scripts.Remove(script);
                Coroutines.StopAll(script);
            }
        }

        /// <summary>Scene objects of the type (assets too when includeAssets), for FindObjectOfType and FindObjectsOfTypeAll.</summary>
        internal static IEnumerable<Object> FindObjectsOfType(Type type, bool includeAssets)
        {
            Object[] all;
            lock (All) all = All.ToArray();
            foreach (var obj in all)
            {
                if (!type.IsInstanceOfType(obj) || obj.Destroyed) continue;
                if (!includeAssets)
                {
                    var go = obj as GameObject ?? (obj as Component)?.gameObject;
                    if (go != null && !IsLive(go)) continue;
                }
                yield return obj;
            }
        }
    }
}
