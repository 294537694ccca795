// Stand-in for the Spine runtime (namespaces Spine and Spine.Unity), written for this project from
// its callers; no maker's code. No skeleton data is loaded: every animation lasts 1 s.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        internal bool loop;
        internal float time;

        internal int trackIndex;
        public int TrackIndex { get { return trackIndex; } }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        private const float AnimationDuration = 1f;

        // Fires at the end of each play and of each loop.
        public event TrackEntryDelegate Complete;

        private Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry { trackIndex = trackIndex, loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        public void ClearTracks()
        {
            tracks.Clear();
        }

        // Called by the owner each frame. A finished non-looping entry stays on its track, still.
        internal void Update(float deltaTime)
        {
            foreach (TrackEntry entry in new List<TrackEntry>(tracks.Values))
            {
                if (!entry.loop && entry.time >= AnimationDuration)
                {
                    continue;
                }
                entry.time += deltaTime;
                while (entry.time >= AnimationDuration && IsCurrent(entry))
                {
                    if (Complete != null)
                    {
                        Complete(entry);
                    }
                    if (!entry.loop)
                    {
                        break;
                    }
                    entry.time -= AnimationDuration;
                }
            }
        }

        private bool IsCurrent(TrackEntry entry)
        {
            TrackEntry current;
            return tracks.TryGetValue(entry.trackIndex, out current) && current == entry;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        private Spine.AnimationState state = new Spine.AnimationState();

        public Spine.AnimationState AnimationState { get { return state; } }

        private void Update()
        {
            state.Update(Time.deltaTime);
        }
    }

    public class SkeletonAnimation : MonoBehaviour
    {
    }
}
