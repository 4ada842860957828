// Helpers for the scene builders: objects, blank placeholders and option links, as the inspector sets them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
    public static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, bool ui = false)
    {
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static T Make<T>(string name, Transform parent = null, float x = 0, float y = 0, bool ui = false) where T : Component
    {
        return Make(name, parent, x, y, ui).AddComponent<T>();
    }

    static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

    /// <summary>A blank placeholder sprite of the given size in units.</summary>
    public static Sprite Blank(string name, float width = 1, float height = 1)
    {
        string key = name + width + "x" + height;
        if (!sprites.TryGetValue(key, out Sprite sprite))
        {
            sprite = Sprite.Create(new Texture2D((int)(width * 100), (int)(height * 100)), new Rect(0, 0, width * 100, height * 100), new Vector2(0.5f, 0.5f), 100);
            sprite.name = name;
            sprites[key] = sprite;
        }
        return sprite;
    }

    public static AudioClip Clip(string name) { return AudioClip.Create(name, 1, 1, 44100, false); }

    /// <summary>The SelectEffect child that options light when selected.</summary>
    public static GameObject Effect(Transform parent, string name = "SelectEffect")
    {
        GameObject effect = Make(name, parent, ui: true);
        effect.AddComponent<Image>();
        return effect;
    }

    public static Text Label(Transform parent, string text, string name = "Text")
    {
        var label = Make<Text>(name, parent, ui: true);
        label.text = text;
        return label;
    }

    /// <summary>Links options in a row (Left/Right) or a column (Up/Down).</summary>
    public static void Link(IList<SelectOptionUI> options, bool column)
    {
        for (int i = 0; i + 1 < options.Count; i++)
        {
            if (column)
            {
                options[i].DownSelectOption = options[i + 1];
                options[i + 1].UpSelectOption = options[i];
            }
            else
            {
                options[i].RightSelectOption = options[i + 1];
                options[i + 1].LeftSelectOption = options[i];
            }
        }
    }

    /// <summary>A ParticularUISystem object under UISystem with its window as first child.</summary>
    public static T Panel<T>(Transform uiSystem, UISystem.Type type, bool selectable = true, bool initialSelect = false) where T : ParticularUISystem
    {
        var panel = Make<T>(type.ToString(), uiSystem, ui: true);
        panel.UISystemType = type;
        panel.isSelectable = selectable;
        panel.initialSelect = initialSelect;
        Make(type + "Window", panel.transform, ui: true);
        return panel;
    }

    public static Transform Window(Component panel) { return panel.transform.GetChild(0); }

    /// <summary>Option buttons with a SelectEffect child each, linked in a column or row; the first is the basic option.</summary>
    public static List<T> Options<T>(ParticularUISystem panel, Transform parent, int count, Action<T, int> set, bool column = true) where T : SelectOptionUI
    {
        var options = new List<T>();
        for (int i = 0; i < count; i++)
        {
            var option = Make<T>(typeof(T).Name + i, parent, column ? 0 : i * 200, column ? -i * 100 : 0, true);
            option.gameObject.AddComponent<Image>();
            typeof(T).GetField("SelectEffect")?.SetValue(option, Effect(option.transform));
            set(option, i);
            options.Add(option);
        }
        Link(options.ConvertAll(o => (SelectOptionUI)o), column);
        if (panel != null) panel.BasicSelectOption = options[0];
        return options;
    }

    /// <summary>Option buttons whose `option` field takes each value of its enum in turn, labelled with the value's name.</summary>
    public static List<T> Buttons<T>(ParticularUISystem panel, int count, bool column = true, Transform parent = null) where T : SelectOptionUI
    {
        FieldInfo field = typeof(T).GetField("option");
        return Options<T>(panel, parent ?? Window(panel), count, (b, i) =>
        {
            object value = Enum.ToObject(field.FieldType, i);
            field.SetValue(b, value);
            Label(b.transform, value.ToString());
        }, column);
    }
}
