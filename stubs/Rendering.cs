// Stand-in for the render pipelines' scripting side: URP's Volume and Vignette
// (UnityEngine.Rendering, UnityEngine.Rendering.Universal) and the Post Processing package
// (UnityEngine.Rendering.PostProcessing). The values are kept; nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering
{
    public class Volume : MonoBehaviour
    {
        public VolumeProfile profile;
    }

    public class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();

        public T Add<T>(bool overrides = false) where T : VolumeComponent, new()
        {
            var component = new T();
            components.Add(component);
            return component;
        }

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }
    }

    public class VolumeComponent : ScriptableObject { }

    public class VolumeParameter<T>
    {
        public T value;
        public void Override(T x) => value = x;
    }

    public class ClampedFloatParameter : VolumeParameter<float>
    {
        /// <summary>
        /// The min and max are ignored here, so a value outside the range is kept as given, whereas
        /// Unity clamps it.
        /// </summary>
        public ClampedFloatParameter(float value, float min, float max) { this.value = value; }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Vignette : VolumeComponent
    {
        public ClampedFloatParameter intensity = new ClampedFloatParameter(0f, 0f, 1f);
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessLayer : MonoBehaviour { }

    public class PostProcessVolume : MonoBehaviour
    {
        public bool isGlobal;
    }
}
