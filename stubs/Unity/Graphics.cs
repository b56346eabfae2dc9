// Stand-in for the Unity engine: things drawn or heard. Nothing is rendered; sounds print their clip's name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color color)
        {
            m_Colors[name] = color;
        }

        public Color GetColor(string name)
        {
            return m_Colors.TryGetValue(name, out Color color) ? color : Color.white;
        }
    }

    public class Renderer : Behaviour
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer
    {
        public Material material = new Material();
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            m_Bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return m_Bools.TryGetValue(name, out bool value) && value;
        }
    }

    public class Animation : Behaviour
    {
        public void Stop()
        {
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;

        /// <summary>
        /// Play only prints the clip name, as PlayOneShot does; Unity's Play restarts the source's
        /// own clip.
        /// </summary>
        public void Play()
        {
            PlayOneShot(clip);
        }

        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("[sound] " + (clip == null ? "(none)" : clip.name));
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class ScrollRect : Behaviour
    {
        public float horizontalNormalizedPosition;
    }

    public class Selectable : Behaviour
    {
        /// <summary>
        /// The nearest active selectable to the left of this one.
        /// </summary>
        public Selectable FindSelectableOnLeft()
        {
            Selectable best = null;
            Vector3 here = transform.position;
            // Any selectable with a smaller x counts here, nearest first; Unity also weighs
            // direction and each one's navigation mode.
            foreach (Selectable s in FindObjectsOfType<Selectable>())
            {
                Vector3 there = s.transform.position;
                if (there.x < here.x && (best == null || Vector3.Distance(here, there) < Vector3.Distance(here, best.transform.position)))
                {
                    best = s;
                }
            }
            return best;
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent
        {
            private readonly List<Action> m_Calls = new List<Action>();

            public void AddListener(Action call)
            {
                m_Calls.Add(call);
            }

            public void Invoke()
            {
                foreach (Action call in m_Calls.ToArray())
                {
                    call();
                }
            }
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
