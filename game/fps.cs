/*
 * Shows a smoothed frame time and frame rate in a UI Text. Update keeps an exponential moving
 * average of the unscaled frame time, and OnGUI formats it.
 */
using UnityEngine;
using UnityEngine.UI;

public class fps : MonoBehaviour
{
    private float deltaTime = 0.0f;
    public Text Fps_text;

    void Update()
    {
        // Moves 10% toward each new frame time: from 0.020 with a 0.030 frame, it becomes 0.021.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int h = Screen.height;
        GUIStyle style = new GUIStyle();
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        // A deltaTime of 0.0167 gives "16.7 ms (60 fps)".
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        Fps_text.text = text;
    }
}
