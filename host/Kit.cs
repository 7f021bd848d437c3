// The host's helpers for building a scene's objects as the Unity editor would have set them up.
// Art and sound are blank placeholders: a named sprite, an audio clip with a length.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Kit
{
    public static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        if (!active) go.SetActive(false);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component, new() => Go(name, parent).AddComponent<T>();

    public static Sprite Sprite(string name)
    {
        Texture2D texture = new Texture2D(100, 100) { name = name };
        return UnityEngine.Sprite.Create(texture, new Rect(0, 0, 100, 100), Vector2.zero);
    }

    public static List<Sprite> Sprites(string prefix, int count) =>
        Enumerable.Range(0, count).Select(i => Sprite(prefix + i)).ToList();

    public static Image Image(string name, Transform parent, string sprite = null)
    {
        Image image = Add<Image>(name, parent);
        if (sprite != null) image.sprite = Sprite(sprite);
        return image;
    }

    public static Text Text(string name, Transform parent, string text = "")
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>A button named after the handler it calls, with its argument.</summary>
    public static Button Button(Transform parent, Object target, string method, params object[] args) =>
        Button(method + string.Concat(args), parent, target, method, args);

    public static Button Button(string name, Transform parent, Object target, string method, params object[] args)
    {
        Button button = Image(name, parent, "button").gameObject.AddComponent<Button>();
        if (target != null) button.onClick.AddPersistentCall(target, method, args);
        return button;
    }

    public static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    /// <summary>Three digit images, hundreds to ones.</summary>
    public static Image[] Digits(string name, Transform parent) =>
        Enumerable.Range(0, 3).Select(i => Image(name + i, parent)).ToArray();

    public static ScrollRect Scroll(string name, Transform parent)
    {
        ScrollRect scroll = Add<ScrollRect>(name, parent);
        Go("content", scroll.transform);
        return scroll;
    }

    /// <summary>The UI canvas: 1080 units wide, as tall as the screen's shape makes it.</summary>
    public static Canvas Canvas()
    {
        Canvas canvas = Add<Canvas>("Canvas");
        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1080f, 1080f * Screen.height / Screen.width);
        return canvas;
    }
}
