using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FruitGarden
{
    /// <summary>
    /// Plays the board's effects: each is a placeholder view from Resources/Effects that removes
    /// itself after its time; callbacks run when the effect ends.
    /// </summary>
    public class EffectManager : MonoBehaviour
    {
        private const float PARTICLE_TIME = 0.5f;
        private const float COLORFUL_TIME = 0.6f;

        private static EffectManager instance;

        public static EffectManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject("EffectManager").AddComponent<EffectManager>();
                }
                return instance;
            }
        }

        private GameObject Play(string name, Vector3 position, Transform parent, float duration)
        {
            GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Effects/" + name), parent);
            go.transform.position = position;
            UnityEngine.Object.Destroy(go, duration);
            return go;
        }

        private IEnumerator CallLater(float seconds, Action onDone)
        {
            yield return new WaitForSeconds(seconds);
            if (onDone != null)
            {
                onDone();
            }
        }

        /// <summary>
        /// The hit effect of a piece.
        /// </summary>
        public void PlayParticle(BaseItemData data, Vector3 position, Transform parent)
        {
            Play("Particle", position, parent, PARTICLE_TIME);
        }

        /// <summary>
        /// A beam from the rainbow to each square; onDone when the beams end.
        /// </summary>
        public void PlayColorfulEffect(Square from, List<Square> squares, Action onDone)
        {
            foreach (Square square in squares)
            {
                Play("Colorful", Vector3.Lerp(from.transform.position, square.transform.position, 0.5f), null, COLORFUL_TIME);
            }
            // The board stays busy until the callback's chain of crushes releases it.
            LevelManager.Instance.SetTweenFlag(true);
            StartCoroutine(CallLater(COLORFUL_TIME, onDone));
        }

        /// <summary>
        /// The whole-board beam of two rainbows; onDone after duration.
        /// </summary>
        public void PlayDestroyAllEffect(Vector3 position, Quaternion rotation, float duration, Action onDone)
        {
            GameObject go = Play("DestroyAll", position, null, duration);
            go.transform.rotation = rotation;
            StartCoroutine(CallLater(duration, onDone));
        }

        /// <summary>
        /// A named effect on a piece, following it.
        /// </summary>
        public void AddParticleAtTrans(string name, Transform trans)
        {
            Play(name, trans.position, trans, PARTICLE_TIME);
        }
    }
}
