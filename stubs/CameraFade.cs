// Stand-in for the CameraFade screen-fade script that MainMenu calls: one fade at a time, the last
// asked wins; the overlay's alpha runs over game time, then the callback runs once.
using System;
using UnityEngine;

public class CameraFade : MonoBehaviour
{
    static CameraFade instance;
    static readonly Texture2D overlay = new Texture2D(1, 1) { name = "fade" };
    Color color;
    float alpha, from, to, elapsed, duration;
    bool fading;
    Action onFinish;

    public static void StartAlphaFade(Color color, bool isFadeIn, float duration) => StartAlphaFade(color, isFadeIn, duration, 0, null);

    public static void StartAlphaFade(Color color, bool isFadeIn, float duration, float delay, Action onFinish)
    {
        if (instance == null) instance = new GameObject("CameraFade").AddComponent<CameraFade>();
        instance.color = color;
        instance.alpha = instance.from = isFadeIn ? 1 : 0;
        instance.to = 1 - instance.from;
        instance.elapsed = -delay;
        instance.duration = duration;
        instance.onFinish = onFinish;
        instance.fading = true;
    }

    void Update()
    {
        if (!fading) return;
        elapsed += Time.deltaTime;
        if (elapsed < 0) return;
        float done = Mathf.Clamp01(elapsed / duration);
        alpha = from + (to - from) * done;
        if (done < 1) return;
        fading = false;
        var finished = onFinish;
        onFinish = null;
        finished?.Invoke();
    }

    void OnGUI()
    {
        if (alpha <= 0) return;
        GUI.color = new Color(color.r, color.g, color.b, alpha);
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), overlay);
        GUI.color = Color.white;
    }
}
