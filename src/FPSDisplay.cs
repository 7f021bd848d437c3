/*
 * Draws frame time and frames per second in red at the upper left, using a smoothed frame time.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSDisplay : MonoBehaviour {
    float deltaTime = 0.0f;

    void Update() {
        // Moves the estimate 10% toward each new unscaled frame time, which damps jitter and
        // ignores Time.timeScale.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }

    void OnGUI() {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        // Label height and font size are both 1/60 of the screen height; for example, a 1080-pixel
        // screen gives 2160 / 120 = 18.
        Rect rect = new Rect(0, 50, w, h * 2 / 120);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 120;
        style.normal.textColor = new Color(1.0f, 0f, 0f);     // 字体颜色
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
