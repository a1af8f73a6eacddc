// A plain stand-in for the engine's post-processing package: a volume's profile holds settings whose
// values the look command reads; nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering.PostProcessing
{
    public class ParameterOverride<T>
    {
        public T value;
        public void Override(T x) => value = x;
    }

    public class FloatParameter : ParameterOverride<float> { }

    public class ColorParameter : ParameterOverride<Color> { }

    public class PostProcessEffectSettings : ScriptableObject { }

    public class ColorGrading : PostProcessEffectSettings
    {
        public ColorParameter colorFilter = new ColorParameter { value = Color.white };
        public FloatParameter temperature = new FloatParameter();
    }

    public class PostProcessProfile : ScriptableObject
    {
        List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();
        /// <summary>
        /// Adding the same type twice adds a second entry here. The package throws for a type
        /// already in the profile.
        /// </summary>
        public T AddSettings<T>() where T : PostProcessEffectSettings, new()
        {
            var s = new T();
            settings.Add(s);
            return s;
        }
        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            outSetting = settings.OfType<T>().FirstOrDefault();
            return outSetting != null;
        }
    }

    public class PostProcessVolume : Behaviour
    {
        public PostProcessProfile profile;
    }
}
