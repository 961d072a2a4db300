using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the scene files hold in the editor: each scene's objects and components, the references
/// that the scripts read, and the prefabs that the code instantiates. References left empty here get
/// blank placeholders when the scene loads.
/// </summary>
public static partial class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("HeadScene", HeadScene);
        Engine.RegisterScene("Title", Title);
        Engine.RegisterScene("MainScene", MainScene);
    }

    static void HeadScene()
    {
        Camera();
        new GameObject("HeadScene").AddComponent<global::HeadScene>();
    }

    static void Title()
    {
        Camera();
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        var title = canvas.AddComponent<global::Title>();
        canvas.AddComponent<TitleManager>();
        var frame = Child(canvas, "AgreementFrame");
        Set(title, "canvasScaler", canvas.AddComponent<CanvasScaler>());
        Set(title, "imageLoadingBar", Child(canvas, "LoadingBar").AddComponent<Image>());
        Set(title, "textNowLoading", Child(canvas, "NowLoading").AddComponent<Text>());
        Set(title, "textTitle", Child(canvas, "Title").AddComponent<Text>());
        Set(title, "objAgreementFrame", frame);
        Set(title, "objAgreementMarks", new[] { Child(frame, "AgreementMark0"), Child(frame, "AgreementMark1") });
    }

    static void Camera()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<UnityEngine.Camera>();
        camera.transform.position = new Vector3(0f, 0f, -10f);
    }

    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>Sets a serialized field, as the inspector does.</summary>
    static void Set(object target, string field, object value)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
            if (f != null) { f.SetValue(target, value); return; }
        }
        throw new System.MissingFieldException(target.GetType().Name, field);
    }
}
