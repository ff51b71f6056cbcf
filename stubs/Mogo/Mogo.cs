// Small working replacement for Mogo.Util: an event dispatcher by event name, and a timer heap
// whose timers may be added from any thread and run on the thread that calls Tick.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Mogo.Util
{
    public static class EventDispatcher
    {
        static readonly Dictionary<string, List<Delegate>> s_listeners = new Dictionary<string, List<Delegate>>();

        static void Add(string eventType, Delegate handler)
        {
            List<Delegate> list;
            if (!s_listeners.TryGetValue(eventType, out list)) s_listeners[eventType] = list = new List<Delegate>();
            list.Add(handler);
        }
        static IEnumerable<T> Of<T>(string eventType)
        {
            List<Delegate> list;
            return s_listeners.TryGetValue(eventType, out list) ? list.OfType<T>().ToList() : Enumerable.Empty<T>();
        }

        public static void AddEventListener(string eventType, Action handler) { Add(eventType, handler); }
        public static void AddEventListener<T>(string eventType, Action<T> handler) { Add(eventType, handler); }
        public static void TriggerEvent(string eventType) { foreach (var h in Of<Action>(eventType)) h(); }
        public static void TriggerEvent<T>(string eventType, T arg) { foreach (var h in Of<Action<T>>(eventType)) h(arg); }
    }

    public static class TimerHeap
    {
        class Timer { public long m_due; public int m_interval; public Action m_action; public long m_order; }

        static readonly object s_lock = new object();
        static readonly List<Timer> s_timers = new List<Timer>();
        static readonly Stopwatch s_clock = Stopwatch.StartNew();
        static long s_order;

        /// <summary>Runs the action startMs from now, then every intervalMs (0: once).</summary>
        public static uint AddTimer(uint startMs, int intervalMs, Action handler)
        {
            lock (s_lock)
            {
                s_timers.Add(new Timer { m_due = s_clock.ElapsedMilliseconds + startMs, m_interval = intervalMs, m_action = handler, m_order = ++s_order });
                return (uint)s_order;
            }
        }

        /// <summary>Runs the due timers, oldest first, on the caller's thread.</summary>
        public static void Tick()
        {
            List<Timer> due;
            lock (s_lock)
            {
                long now = s_clock.ElapsedMilliseconds;
                due = s_timers.Where(t => t.m_due <= now).OrderBy(t => t.m_due).ThenBy(t => t.m_order).ToList();
                foreach (var t in due)
                {
                    if (t.m_interval > 0) t.m_due = now + t.m_interval;
                    else s_timers.Remove(t);
                }
            }
            foreach (var t in due) t.m_action();
        }
    }
}
