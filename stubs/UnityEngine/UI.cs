// A plain stand-in for the Unity engine's UI, events, scene loading, TextMeshPro and
// post-processing, as the scripts call them. Nothing is drawn: values are only kept.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityHost;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public readonly UnityEvent onClick = new UnityEvent();
    }

    public class Image : MonoBehaviour
    {
    }

    /// <summary>The value is kept within minValue..maxValue.</summary>
    public class Slider : Selectable
    {
        float current, max = 1f;

        /// <summary>
        /// Setting minValue here leaves the current value unclamped until value or maxValue is next
        /// set, unlike Unity's Slider, which clamps it at once.
        /// </summary>
        public float minValue { get; set; }
        public float maxValue { get { return max; } set { max = value; this.value = current; } }
        public float value { get { return current; } set { current = Mathf.Clamp(value, minValue, max); } }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    /// <summary>A load happens at the end of the frame.</summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestLoad(sceneBuildIndex.ToString(), s => s.index == sceneBuildIndex); }
        public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName, s => s.name == sceneName); }
        /// <summary>
        /// This returns nothing and only requests the load as LoadScene does, unlike Unity, whose
        /// LoadSceneAsync returns an AsyncOperation.
        /// </summary>
        public static void LoadSceneAsync(int sceneBuildIndex) { LoadScene(sceneBuildIndex); }
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.Scene.index, name = Engine.Scene.name };
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class ParameterOverride<T>
    {
        public T value;
        public bool overrideState;

        public void Override(T x) { overrideState = true; value = x; }
    }

    public sealed class ColorParameter : ParameterOverride<Color> { }
    public sealed class FloatParameter : ParameterOverride<float> { }

    public class PostProcessEffectSettings
    {
    }

    public sealed class ColorGrading : PostProcessEffectSettings
    {
        public ColorParameter colorFilter = new ColorParameter { value = Color.white };
        public FloatParameter saturation = new FloatParameter();
    }

    public sealed class Vignette : PostProcessEffectSettings
    {
        public FloatParameter intensity = new FloatParameter();
    }

    public sealed class PostProcessProfile
    {
        public readonly List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        /// <summary>
        /// A second effect of a type already in the list is simply appended here, where the
        /// post-processing library throws.
        /// </summary>
        public T AddSettings<T>() where T : PostProcessEffectSettings, new()
        {
            var effect = new T();
            settings.Add(effect);
            return effect;
        }

        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            outSetting = settings.OfType<T>().FirstOrDefault();
            return outSetting != null;
        }
    }

    public class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile profile;
    }
}
