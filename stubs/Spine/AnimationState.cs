// Stand-in for the spine-csharp 3.6 runtime's animation timing: Spine.Animation, EventData, Event,
// TrackEntry and AnimationState. Nothing is drawn; an animation is only a duration and its events,
// taken from the host's placeholder skeleton data (Spine.Unity.SkeletonDataAsset.Placeholder).
// SetAnimation makes an entry current and fires Start at once; time advances from the skeleton
// component's Update; Event fires each event of the animation when its time is reached, Complete at
// the end of each loop. A non-looping entry stays (on its last frame) after Complete. AddAnimation
// queues after the last entry (delay <= 0: at the end of it). Listeners are called in the order
// Spine queues them, after the state has been advanced.
using System;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;

namespace Spine
{
    public class Animation
    {
        internal readonly (string name, float time)[] events;

        internal Animation(string name, float duration, (string name, float time)[] events)
        {
            Name = name;
            Duration = duration;
            this.events = events.OrderBy(e => e.time).ToArray();
        }

        public string Name { get; }
        public float Duration { get; }

        /// <summary>The animation by that name from the host's placeholder skeleton data.</summary>
        internal static Animation Find(string name)
        {
            (float duration, (string name, float time)[] events) data = (1f, null);
            if (SkeletonDataAsset.Placeholder != null) data = SkeletonDataAsset.Placeholder(name);
            return new Animation(name, data.duration, data.events ?? Array.Empty<(string, float)>());
        }
    }

    public class EventData
    {
        internal EventData(string name) { Name = name; }
        public string Name { get; }
    }

    public class Event
    {
        internal Event(EventData data) { Data = data; }
        public EventData Data { get; }
    }

    public class TrackEntry
    {
        internal readonly bool loop;
        // times are summed in double and compared with a small tolerance, so that n frames of 1/n s make 1 s
        internal double delay, trackTime;
        internal bool applied, completed;
        internal TrackEntry next;

        internal TrackEntry(Animation animation, bool loop)
        {
            Animation = animation;
            this.loop = loop;
        }

        public Animation Animation { get; }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        public event TrackEntryDelegate Start, Complete;
        public event TrackEntryEventDelegate Event;

        readonly List<TrackEntry> tracks = new List<TrackEntry>();
        enum Kind { Start, Event, Complete }
        readonly Queue<(Kind kind, TrackEntry entry, Event e)> queue = new Queue<(Kind, TrackEntry, Event)>();
        bool draining;

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        /// <summary>Plays the animation now on that track, dropping what was current or queued there.
        /// Any name is accepted: the placeholder data has every animation.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry(Animation.Find(animationName), loop);
            SetCurrent(trackIndex, entry);
            Drain();
            return entry;
        }

        /// <summary>Queues the animation after the track's last entry; delay counts from that entry's start,
        /// and delay &lt;= 0 means at its end (plus delay). On an empty track it plays now.</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var entry = new TrackEntry(Animation.Find(animationName), loop);
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                SetCurrent(trackIndex, entry);
                Drain();
            }
            else
            {
                while (last.next != null) last = last.next;
                last.next = entry;
                if (delay <= 0)
                {
                    float duration = last.Animation.Duration;
                    if (duration > 0)
                        delay += last.loop ? duration * (1 + (int)(last.trackTime / duration)) : duration;
                    else delay = 0;
                }
            }
            entry.delay = delay;
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            if (trackIndex >= 0 && trackIndex < tracks.Count) tracks[trackIndex] = null;
        }

        public void ClearTracks()
        {
            tracks.Clear();
        }

        void SetCurrent(int trackIndex, TrackEntry entry)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            tracks[trackIndex] = entry;
            queue.Enqueue((Kind.Start, entry, null));
        }

        /// <summary>Advances every track by delta seconds and fires what it reached.</summary>
        internal void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks[i];
                if (current == null) continue;
                double d = delta;
                if (current.delay > 0)
                {
                    current.delay -= d;
                    if (current.delay > Tolerance) continue;
                    d = Math.Max(0, -current.delay);
                    current.delay = 0;
                }
                double to = current.trackTime + d;
                // move on through the queued entries whose time has come, keeping the time left over
                while (current.next != null && to >= current.next.delay - Tolerance)
                {
                    TrackEntry next = current.next;
                    QueueEvents(current, next.delay);
                    to = Math.Max(0, to - next.delay);
                    next.delay = 0;
                    SetCurrent(i, next);
                    current = next;
                }
                QueueEvents(current, to);
            }
            Drain();
        }

        /// <summary>Queues the events and loop ends of an entry between its time and the new time.</summary>
        void QueueEvents(TrackEntry entry, double to)
        {
            double from = entry.trackTime, duration = entry.Animation.Duration;
            bool first = !entry.applied;
            entry.applied = true;
            entry.trackTime = to;
            var events = entry.Animation.events;
            if (duration <= 0)
            {
                if (first) foreach (var e in events) QueueEvent(entry, e);
                if (entry.loop || !entry.completed) { entry.completed = true; queue.Enqueue((Kind.Complete, entry, null)); }
                return;
            }
            if (!entry.loop)
            {
                if (entry.completed) return;
                foreach (var e in events)
                    if (Within(e.time, from, to, first) && e.time <= duration) QueueEvent(entry, e);
                if (to >= duration - Tolerance) { entry.completed = true; queue.Enqueue((Kind.Complete, entry, null)); }
                return;
            }
            int firstLoop = (int)Math.Floor((from + Tolerance) / duration);
            int lastLoop = Math.Min((int)Math.Floor((to + Tolerance) / duration), firstLoop + 1000);
            for (int k = firstLoop; k <= lastLoop; k++)
            {
                double start = k * duration;
                foreach (var e in events)
                    if (e.time <= duration && Within(start + e.time, from, to, first)) QueueEvent(entry, e);
                if (Within(start + duration, from, to, false)) queue.Enqueue((Kind.Complete, entry, null));
            }
        }

        const double Tolerance = 1e-6;

        /// <summary>Whether a time falls in (from, to], or [from, to] on an entry's first step.</summary>
        static bool Within(double at, double from, double to, bool first)
        {
            return (first ? at >= from - Tolerance : at > from + Tolerance) && at <= to + Tolerance;
        }

        void QueueEvent(TrackEntry entry, (string name, float time) e)
        {
            queue.Enqueue((Kind.Event, entry, new Event(new EventData(e.name))));
        }

        /// <summary>Calls the queued listeners in order. Listeners that set animations add to the same
        /// queue, which is drained by the outer call; an error in a listener is logged.</summary>
        void Drain()
        {
            if (draining) return;
            draining = true;
            try
            {
                while (queue.Count > 0)
                {
                    var item = queue.Dequeue();
                    try
                    {
                        if (item.kind == Kind.Start) Start?.Invoke(item.entry);
                        else if (item.kind == Kind.Complete) Complete?.Invoke(item.entry);
                        else Event?.Invoke(item.entry, item.e);
                    }
                    catch (Exception ex) { UnityEngine.Debug.LogException(ex); }
                }
            }
            finally { draining = false; }
        }
    }
}
