/*
 * Moves an object along a quadratic Bezier curve between two points over a set time. Set fixes the
 * end points, duration and finish callback and derives the control point; Play rewinds and places
 * the object at the start. Each frame, Update then moves the object, calls onUpdate, and calls
 * onComplete once at the end.
 */
using System;
using UnityEngine;

namespace PribeZa.Tween
{
    public enum MoveType
    {
        Point2Point,
    }

    /// <summary>
    /// Moves its object from one point to another along a curved (quadratic Bezier) path.
    /// </summary>
    public class BezierMove : MonoBehaviour
    {
        private Vector3 from;
        private Vector3 to;
        private Vector3 control;
        private float duration;
        private float time;
        private bool playing;
        private Action onComplete;
        private Action onUpdate;

        /// <summary>
        /// The curve bends upward by half the distance, through a point above the middle.
        /// </summary>
        public void Set(Vector3 from, Vector3 to, float duration, MoveType type, Action onComplete)
        {
            this.from = from;
            this.to = to;
            this.duration = duration;
            this.onComplete = onComplete;
            // From (0,0,0) to (4,0,0) gives control (2,2,0), so the path peaks at height 1
            // halfway.
            control = (from + to) * 0.5f + Vector3.up * (Vector3.Distance(from, to) * 0.5f);
        }

        public void SetUpdate(Action action)
        {
            onUpdate = action;
        }

        public void Play()
        {
            time = 0f;
            playing = true;
            transform.position = from;
        }

        void Update()
        {
            if (!playing)
            {
                return;
            }

            time += Time.deltaTime;
            float t = Mathf.Clamp01(time / duration);
            float u = 1 - t;
            // Quadratic Bezier: at t 0.5 the weights are 0.25 from, 0.5 control and 0.25 to.
            transform.position = from * (u * u) + control * (2 * u * t) + to * (t * t);

            if (onUpdate != null)
            {
                onUpdate();
            }

            if (t >= 1f)
            {
                // Stopping before the callback lets onComplete call Play again without this frame
                // cancelling the new run.
                playing = false;
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }
    }
}
