// Small helpers the scene builders use to lay out objects as a scene file would hold them.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class SceneKit
{
    public static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3), params Type[] components)
    {
        var go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, Vector3 position = default(Vector3)) where T : Component
    {
        return Obj(name, parent, position).AddComponent<T>();
    }

    /// <summary>An object kept under the inactive prefab holder, so that it neither runs nor is found.</summary>
    public static GameObject Prefab(string name, params Type[] components)
    {
        return Obj(name, EngineHost.PrefabHolder.transform, Vector3.zero, components);
    }

    public static GameObject Panel(string name, Transform parent, bool active = true)
    {
        GameObject go = Obj(name, parent, Vector3.zero, typeof(RectTransform), typeof(Image));
        go.SetActive(active);
        return go;
    }

    public static Text Txt(string name, Transform parent, string text = "")
    {
        var t = Obj(name, parent, Vector3.zero, typeof(RectTransform)).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>A button with an Image and a child Text, its onClick wired as the scene's inspector would.</summary>
    public static Button Btn(string name, Transform parent, UnityAction onClick = null, string label = "")
    {
        GameObject go = Obj(name, parent, Vector3.zero, typeof(RectTransform), typeof(Image));
        var button = go.AddComponent<Button>();
        Txt("Text", go.transform, label);
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>Sets a private [SerializeField] field, as the inspector does.</summary>
    public static void SetField(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
