// Stand-in for the Unity engine, not Unity's code: sprites, animation, sound, camera and UI text.
// Nothing is drawn or played: what a player would see or hear is printed as a line instead.
namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public int sortingOrder;
        public Color color = new Color(1, 1, 1, 1);
        public bool flipX;
    }

    public class Animator : Behaviour
    {
        /// <summary>Animation is not played here.</summary>
        public void SetBool(string name, bool value)
        {
        }

        public void SetTrigger(string name)
        {
            Engine.Log($"{gameObject.name} animates {name}");
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;

        public void Play()
        {
            Engine.Log($"{gameObject.name} plays its sound");
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Any active camera here; Unity's takes the first enabled one tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        string _text;

        public string text
        {
            get => _text;
            set
            {
                _text = value;
                Engine.Log($"{gameObject.name} reads \"{value}\"");
            }
        }
    }
}
