/*
 * Tints a post-processing volume's colour grading from the game state each frame. InGame gives a
 * pulsing red, card_fllping a pulsing purple, and any other state disables the volume and resets
 * to white with zero saturation. A coroutine checks every interval seconds whether this object has
 * moved and, if so, plays a red saturation flash. Both paths write the same ColorGrading
 * saturation, so during a flash the later write in a frame decides the value.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class VignetteController : MonoBehaviour
{
    public PostProcessVolume volume;

    [Header("Timing")]
    public float interval = 3f;
    public float duration = 1f;

    [Header("Flash Settings")]
    public float maxIntensity = 0.8f;
    public float flashSpeed = 3f;

    Vector2 lastPosition;

    // 🔥 面具识别
    private int maskState = 0;
    // 0 普通
    // 1 Anger -> 红色
    // 2 Love -> 紫色

    void Start()
    {
        lastPosition = transform.position;

        StartCoroutine(VignetteCoroutine());
    }

    void Update()
    {
        // =========================
        // 1️⃣ 先根据 currentState 切面具
        // =========================
        switch (GameStateManager.Instance.CurrentState)
        {
            // maskState is recomputed every frame, so the tint always follows the current state.
            case GameState.InGame:
                maskState = 1; // 红色
                break;

            case GameState.card_fllping:
                maskState = 2; // 紫色
                break;

            default:
                maskState = 0; // 关闭
                break;
        }

        // =========================
        // 2️⃣ 再安全地获取 ColorGrading
        // =========================
        ColorGrading color = null;

        if (volume != null && volume.profile != null)
        {
            // TryGetSettings leaves color null when the profile has no ColorGrading, and the
            // effect methods then return early.
            volume.profile.TryGetSettings(out color);
        }

        // =========================
        // 3️⃣ 再执行逻辑
        // =========================
        switch (maskState)
        {
            case 1: // 红色
                volume.enabled = true; // ❗强制开启
                RedEffect(color);
                break;

            case 2: // 紫色
                volume.enabled = true; // ❗强制开启
                BlueEffect(color);
                break;

            default:
                // ❗无面具永远不亮
                volume.enabled = false;
                ResetColor(color);
                break;
        }
    }

    // =========================
    // 攻击式闪屏
    // =========================
    IEnumerator VignetteCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(interval);

            // Movement is measured between checks, so a flash needs more than 0.01 units of
            // displacement over one interval.
            if (Vector2.Distance(transform.position, lastPosition) > 0.01f)
            {
                // Waiting on the nested coroutine keeps flashes from overlapping. The next
                // baseline is taken only after the flash ends.
                yield return StartCoroutine(Flash());
            }

            lastPosition = transform.position;
        }
    }

    IEnumerator Flash()
    {
        ColorGrading color = null;

        if (volume != null && volume.profile != null)
        {
            if (!volume.profile.TryGetSettings(out color))
                yield break;
        }

        color.colorFilter.Override(Color.red);

        float t = 0;

        while (t < duration)
        {
            // Saturation follows sin(t × flashSpeed) × 100. With flashSpeed 3 and duration 1, the
            // argument reaches 3 radians, just under π. So saturation rises to about 100 near t =
            // 0.52 s and falls to about 14 before the reset to 0.
            color.saturation.value = Mathf.Sin(t * flashSpeed) * 100;
            t += Time.deltaTime;
            yield return null;
        }

        color.saturation.value = 0;
    }

    // =========================
    // 红色（Anger）
    // =========================
    void RedEffect(ColorGrading color)
    {
        if (color == null) return;

        color.colorFilter.Override(Color.red);
        // Pulses between 0 and 40, with a period of π seconds, since |sin| repeats every π.
        float value = Mathf.Abs(Mathf.Sin(Time.time * 1f)) * 40f;
        color.saturation.value = value;
    }

    // =========================
    // 紫色（Love）
    // =========================
    void BlueEffect(ColorGrading color)
    {
        if (color == null) return;

        // The components are divided by 255 to map 0–255 values into the 0–1 range Color expects.
        color.colorFilter.Override(new Color(90f / 255f, 80f / 255f, 180f / 255f)); // 💜紫色
        // Pulses like the red effect but peaks higher, at 60.
        float value = Mathf.Abs(Mathf.Sin(Time.time * 1f)) * 60f;
        color.saturation.value = value;
    }

    void ResetColor(ColorGrading color)
    {
        if (color == null) return;

        // A white filter leaves colours unchanged.
        color.colorFilter.Override(Color.white);
        color.saturation.value = 0;
    }
}
