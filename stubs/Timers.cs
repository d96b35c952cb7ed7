// Stand-in for the "Timers" asset (TimersManager): one-shot and repeating timers owned by an
// object, fired from the manager's Update; a timer whose owner is destroyed is dropped.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Timers
{
    public class TimersManager : MonoSingleton<TimersManager>
    {
        private class Timer
        {
            public Object owner;
            public float interval;
            public float elapsed;
            public bool loop;
            public UnityAction action;
            public bool done;
        }

        private readonly List<Timer> timers = new List<Timer>();

        protected override void Init()
        {
            DontDestroyOnLoad(gameObject);
        }

        protected override void UnInit()
        {
            timers.Clear();
        }

        /// <summary>Calls action once after the given seconds.</summary>
        public void SetTimer(Object owner, float seconds, UnityAction action)
        {
            timers.Add(new Timer { owner = owner, interval = seconds, action = action });
        }

        /// <summary>Calls action every interval of the given seconds.</summary>
        public void SetLoopableTimer(Object owner, float seconds, UnityAction action)
        {
            timers.Add(new Timer { owner = owner, interval = seconds, action = action, loop = true });
        }

        private void Update()
        {
            foreach (Timer timer in timers.ToArray())
            {
                if (timer.done)
                {
                    continue;
                }
                if (timer.owner == null)
                {
                    timer.done = true;
                    continue;
                }
                timer.elapsed += Time.deltaTime;
                if (timer.elapsed + 0.0001f >= timer.interval)
                {
                    if (timer.loop)
                    {
                        timer.elapsed -= timer.interval;
                    }
                    else
                    {
                        timer.done = true;
                    }
                    timer.action();
                }
            }
            timers.RemoveAll(t => t.done);
        }
    }
}
