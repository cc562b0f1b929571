/*
 * Wraps a UI object's visibility, scale, alpha and text, and builds DOTween sequences that it
 * tracks so they can all be killed at once. Create and Destroy kill the running sequences first,
 * so a new show or hide never competes with an older fade. A faded Destroy deactivates the object
 * only when its 0.2 second fade ends. Loops hands out a marker tween that Sequence recognizes and
 * turns into endless repetition instead of appending it.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A UI element with its tweens. Create shows it and Destroy only hides it again, so the same
/// element can be shown many times; with true both fade.
/// </summary>
public class Node : MonoBehaviour
{
    private List<Sequence> sequences = new List<Sequence>();
    private Tween loops;

    public void Create(bool fade = false)
    {
        StopTweens();
        gameObject.SetActive(true);
        if (fade)
        {
            // Starting from alpha 0 makes every faded show go from 0 to 1 in 0.2 seconds, whatever
            // alpha was left before.
            SetFade(0);
            Sequence(Fade(0.2f, 1));
        }
    }

    public void Destroy(bool fade = false)
    {
        StopTweens();
        // An object that is already hidden is hidden at once, without creating a fade.
        if (fade && gameObject.activeSelf)
        {
            Sequence(Fade(0.2f, 0), Finish(() => gameObject.SetActive(false)));
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void SetScale(float s)
    {
        SetScale(s, s, s);
    }

    public void SetScale(float x, float y, float z)
    {
        transform.localScale = new Vector3(x, y, z);
    }

    /// <summary>
    /// 设置 Text 或 Image 的透明度
    /// </summary>
    public void SetFade(float alpha)
    {
        Graphic graphic = GetComponent<Graphic>();
        if (graphic)
        {
            Color color = graphic.color;
            color.a = alpha;
            graphic.color = color;
        }
    }

    public void SetText(string s)
    {
        GetComponent<Text>().text = s;
    }

    public void SetPosition(float x, float y)
    {
        transform.position = new Vector3(x, y, 0);
    }

    public Tween Scale(double duration, double s)
    {
        return Scale(duration, s, s, s);
    }

    public Tween Scale(double duration, double x, double y, double z)
    {
        // The durations and sizes arrive as doubles and are cast to float for the tween.
        return DOTween.To(() => transform.localScale, v => transform.localScale = v, new Vector3((float)x, (float)y, (float)z), (float)duration);
    }

    public Tween Fade(float duration, float alpha)
    {
        return DOTween.To(() => GetComponent<Graphic>().color.a, a => SetFade(a), alpha, duration);
    }

    public Tween Delay(float seconds)
    {
        return DOTween.Sequence().AppendInterval(seconds);
    }

    public Tween Finish(TweenCallback callback)
    {
        return DOTween.Sequence().AppendCallback(callback);
    }

    /// <summary>
    /// Passed to Sequence, makes that sequence repeat.
    /// </summary>
    public Tween Loops()
    {
        // Each call replaces the remembered marker, and Sequence compares against the latest one
        // by reference.
        loops = DOTween.Sequence();
        return loops;
    }

    /// <summary>
    /// Plays the tweens one after another.
    /// </summary>
    public Sequence Sequence(params Tween[] tweens)
    {
        Sequence sequence = DOTween.Sequence();
        foreach (Tween tween in tweens)
        {
            if (tween == loops)
            {
                // -1 repeats forever, wherever the marker sits in the argument list.
                sequence.SetLoops(-1);
            }
            else
            {
                sequence.Append(tween);
            }
        }
        // Each sequence is tracked so StopTweens can kill it later.
        sequences.Add(sequence);
        return sequence;
    }

    public void StopTweens()
    {
        foreach (Sequence sequence in sequences)
        {
            // Killing also drops a pending Finish callback, so a faded Destroy interrupted by
            // Create leaves the object active.
            sequence.Kill();
        }
        sequences.Clear();
    }
}
