// Small helpers for building scene objects in code: named objects, UI pieces, blank placeholder sprites
// and silent clips.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static class Build
{
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

    /// <summary>A blank placeholder sprite named after what it shows.</summary>
    public static Sprite Art(string name) => Sprite.Create(name);

    /// <summary>A silent clip of 0.1 s.</summary>
    public static AudioClip Clip(string name) => AudioClip.Create(name, 4410, 1, 44100, false);

    public static Text Label(string name, Transform parent, string text = "", bool active = true)
    {
        Text t = Add<Text>(Obj(name, parent, active: active));
        t.text = text;
        return t;
    }

    public static Image Picture(string name, Transform parent, Sprite sprite = null)
    {
        Image i = Add<Image>(Obj(name, parent));
        i.sprite = sprite;
        return i;
    }

    public static Button Press(string name, Transform parent, UnityAction onClick)
    {
        GameObject go = Obj(name, parent);
        Add<Image>(go);
        Button b = Add<Button>(go);
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    public static SpriteRenderer Draw(GameObject go, string sprite)
    {
        SpriteRenderer r = Add<SpriteRenderer>(go);
        r.sprite = Art(sprite);
        return r;
    }

    /// <summary>A text label on a placeholder, so that the screen shows where it is.</summary>
    public static void Caption(GameObject go, string text) => Add<TextMesh>(Obj("label", go.transform)).text = text;

    public static CircleCollider2D Circle(GameObject go, float radius, bool trigger = false)
    {
        CircleCollider2D c = Add<CircleCollider2D>(go);
        c.radius = radius;
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>A prefab that shows a sprite and removes itself after time seconds, rising if asked.</summary>
    public static GameObject Fading(string sprite, float time, bool up = false)
    {
        GameObject go = StandIn.Runner.Prefab(Obj(sprite));
        Draw(go, sprite);
        DestroyTime d = Add<DestroyTime>(go);
        d.time = time;
        d.Go_Up = up;
        return go;
    }

    public static Camera MainCamera(Transform parent, float size)
    {
        GameObject go = Obj("Main Camera", parent);
        go.tag = "MainCamera";
        go.transform.localPosition = new Vector3(0, 0, -10);
        Camera cam = Add<Camera>(go);
        cam.orthographicSize = size;
        return cam;
    }

    public static void Fps(Transform canvas)
    {
        Add<fps>(Obj("fps", canvas)).Fps_text = Label("FpsText", canvas);
    }
}
