// Stand-in for the NGUI widgets the scripts use. Nothing is drawn: widgets keep their text, colour,
// sprite, texture and value; the grid lays its children out and the tweens move over their duration.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text;
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UITexture : UIWidget
{
    public Texture2D mainTexture;
}

public class UIProgressBar : MonoBehaviour
{
    public float value;
}

public class UISlider : UIProgressBar
{
}

public class UIPopupList : MonoBehaviour
{
    public List<string> items;
    public string value;
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public bool animateSmoothly;

    // Lays the children out in a row of cells when the grid is enabled.
    void OnEnable()
    {
        for (int i = 0; i != transform.children.Count; i++)
            transform.children[i].localPosition = new Vector3(i * cellWidth, 0, 0);
    }
}

public abstract class UITweener : MonoBehaviour
{
    public Vector3 from, to;
    public float duration = 1f;
    float factor, direction = 1f;

    protected abstract void Apply(Vector3 value);

    public void ResetToBeginning()
    {
        factor = direction > 0 ? 0f : 1f;
        Apply(Vector3.Lerp(from, to, factor));
    }

    public void Play(bool forward)
    {
        direction = forward ? 1f : -1f;
        enabled = true;
    }

    void Update()
    {
        factor = Mathf.Clamp01(factor + direction * Time.deltaTime / duration);
        Apply(Vector3.Lerp(from, to, factor));
        if (factor == (direction > 0 ? 1f : 0f)) enabled = false;
    }
}

public class TweenScale : UITweener
{
    protected override void Apply(Vector3 value) { transform.localScale = value; }
}

public class TweenPosition : UITweener
{
    protected override void Apply(Vector3 value) { transform.localPosition = value; }
}

public static class NGUITools
{
    public static Camera FindCameraForLayer(int layer) { return Camera.ForLayer(layer); }
}
