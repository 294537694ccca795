// Stand-in for Unity's rendering, camera, animation and audio components (SpriteRenderer, TextMesh,
// Camera, RectTransformUtility, CanvasGroup, Animator, Animation, AudioSource), written for this
// project from its callers; no maker's code. Nothing is drawn or heard; state is kept in memory.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public int sortingOrder;
        public SpriteMaskInteraction maskInteraction;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    // An orthographic camera over a 720 x 1280 pixel screen.
    public class Camera : Behaviour
    {
        internal const float ScreenWidth = 720f;
        internal const float ScreenHeight = 1280f;

        public bool orthographic = true;
        public float orthographicSize = 5f;

        // The first camera on a live object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.LiveObjects())
                {
                    if (go.tag == "MainCamera")
                    {
                        Camera cam = go.GetComponent<Camera>();
                        if (cam != null)
                        {
                            return cam;
                        }
                    }
                }
                return null;
            }
        }

        private float PixelsPerUnit
        {
            get { return ScreenHeight / (2f * orthographicSize); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = position - transform.position;
            return new Vector3(p.x * PixelsPerUnit + ScreenWidth / 2f, p.y * PixelsPerUnit + ScreenHeight / 2f, p.z);
        }

        internal Vector3 ScreenToWorldPoint(Vector2 screen)
        {
            return transform.position + new Vector3((screen.x - ScreenWidth / 2f) / PixelsPerUnit,
                (screen.y - ScreenHeight / 2f) / PixelsPerUnit, 0f);
        }
    }

    public static class RectTransformUtility
    {
        // The screen point through the camera (or as is without one), relative to the rect.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint);
            localPoint = world - rect.position;
            return true;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string name;

        public bool IsName(string name)
        {
            return this.name == name;
        }
    }

    // No clips play: the state is always "Idle". A trigger named in `events` calls that method on
    // the object's behaviours 0.5 s later, as the clip's animation event would.
    public class Animator : Behaviour
    {
        [SerializeField]
        private Dictionary<string, string> events;

        [System.NonSerialized]
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetTrigger(string name)
        {
            string method;
            if (events == null || !events.TryGetValue(name, out method))
            {
                return;
            }
            DG.Tweening.DOTween.DelayedCall(this, 0.5f, () =>
            {
                foreach (MonoBehaviour mb in gameObject.GetComponents<MonoBehaviour>())
                {
                    for (System.Type t = mb.GetType(); t != null; t = t.BaseType)
                    {
                        MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                        if (m != null)
                        {
                            m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null);
                            break;
                        }
                    }
                }
            });
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { name = "Idle" };
        }
    }

    public class Animation : Behaviour
    {
        // The objects the clip turns on (set in the view), as a clip's active curve would.
        [SerializeField]
        private GameObject[] activates;

        public bool Play()
        {
            if (activates != null)
            {
                foreach (GameObject go in activates)
                {
                    go.SetActive(true);
                }
            }
            return true;
        }
    }

    // Plays until stopped, or until the clip's length has passed when not looping.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;

        [System.NonSerialized]
        private bool playing;
        [System.NonSerialized]
        private float endTime;

        public bool isPlaying
        {
            get { return playing && (loop || Time.time < endTime); }
        }

        public void Play()
        {
            playing = clip != null;
            endTime = Time.time + (clip != null ? clip.length : 0f);
        }

        public void Stop()
        {
            playing = false;
        }

        // A one-shot source that removes itself when the clip ends.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Object.Destroy(go, clip != null ? clip.length : 0f);
        }
    }
}
