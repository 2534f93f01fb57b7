/*
 * Moves a canvas group's alpha toward 1 or 0 by deltaTime / time each frame, clamped at the
 * target; starting either fade stops whichever is running.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Fades the screen cover in and out, frame by frame.
/// </summary>
public class Fader : MonoBehaviour
{
    public static Fader Instance;
    public CanvasGroup fadeCanvas;

    void Awake()
    {
        Instance = this;
    }

    public void FadeIn(float time)
    {
        StopAllCoroutines();
        StartCoroutine(Fade(1, time));
    }

    public void FadeOut(float time)
    {
        StopAllCoroutines();
        StartCoroutine(Fade(0, time));
    }

    IEnumerator Fade(float target, float time)
    {
        while (fadeCanvas.alpha != target)
        {
            // With time 0 and a positive deltaTime the step is infinite, and the clamp lands on
            // the target in one frame.
            float step = Time.deltaTime / time;
            fadeCanvas.alpha = target > fadeCanvas.alpha ? Math.Min(target, fadeCanvas.alpha + step) : Math.Max(target, fadeCanvas.alpha - step);
            yield return null;
        }
    }
}
