// Small working replacement for the Voxelity toolkit: the scene singleton and the countdown timer
// the game uses. Timers are updated by a hidden runner in the active scene and end with it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Voxelity
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        /// <summary>The live T of the scene, looked up again once the one held is destroyed.</summary>
        public static T Instance => instance == null ? instance = FindObjectOfType<T>() : instance;
    }
}

namespace Voxelity.Timers
{
    public class Timer
    {
        private readonly float duration;
        private float elapsed;
        private bool autoKill = true;
        private Action onComplete;
        private Action<float> onUpdate;

        public Timer(float duration, bool autoStart)
        {
            this.duration = duration;
            if (autoStart)
                Restart();
        }

        public Timer SetAutoKill(bool autoKill)
        {
            this.autoKill = autoKill;
            return this;
        }

        public Timer OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        public Timer OnUpdate(Action<float> action)
        {
            onUpdate = action;
            return this;
        }

        public void Restart()
        {
            elapsed = 0f;
            TimerRunner.Add(this);
        }

        /// <returns>Whether the runner keeps the timer.</returns>
        internal bool Tick(float deltaTime)
        {
            if (elapsed < duration)
            {
                elapsed = Math.Min(duration, elapsed + deltaTime);
                onUpdate?.Invoke(elapsed);
                if (elapsed >= duration)
                    onComplete?.Invoke();
            }
            return elapsed < duration || !autoKill;
        }
    }

    internal class TimerRunner : MonoBehaviour
    {
        private static TimerRunner runner;
        private readonly List<Timer> timers = new List<Timer>();

        internal static void Add(Timer timer)
        {
            if (runner == null)
                runner = new GameObject("Timers").AddComponent<TimerRunner>();
            if (!runner.timers.Contains(timer))
                runner.timers.Add(timer);
        }

        private void Update()
        {
            foreach (var timer in timers.ToArray())
            {
                if (!timer.Tick(Time.deltaTime))
                    timers.Remove(timer);
            }
        }
    }
}
