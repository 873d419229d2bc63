/*
 * Owns a set of coroutines, each tagged with a layer, and steps each one whose layer is not paused
 * once per Tick. Starting and stopping never edit the set directly: StartCoroutine and EnterID
 * queue entries, Coroutine.Stop calls Remove to queue a removal, and ExecuteActions applies the
 * adds and then the removes. Ids come from a per-manager counter, so CreateID followed by EnterID
 * lets a caller hold an id before its iterator exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Coroutines
{
    public class Manager : Disposable
    {
        private static List<string> managerNames = new List<string>();

        private HashSet<Entry> coroutines;
        /// <summary>
        /// Adds and removals are queued so the coroutines set changes only when they are flushed;
        /// Tick steps a copy, as a body calling PlayThrough or StopAllCoroutines flushes them.
        /// </summary>
        private List<Entry> bufferedAdd;
        private List<Entry> bufferedRemove;
        /// <summary>
        /// Shared by StartCoroutine and CreateID, so ids from one manager are distinct; numbering
        /// starts at 0.
        /// </summary>
        private int nextID;
        /// <summary>
        /// Indexed by (int)CoroutineLayer; a true flag makes Tick skip every coroutine on that
        /// layer.
        /// </summary>
        private bool[] pausedLayers;

        /// <summary>
        /// Entry does not override Equals, so the set and the queues match entries by reference,
        /// and Remove queues the very object that was added.
        /// </summary>
        private class Entry
        {
            public Coroutine Item;
            public CoroutineLayer Layer;

            public Entry(Coroutine item, CoroutineLayer layer)
            {
                Item = item;
                Layer = layer;
            }
        }

        public Manager(string name)
        {
            this.coroutines = new HashSet<Entry>();
            this.bufferedAdd = new List<Entry>();
            this.bufferedRemove = new List<Entry>();
            this.pausedLayers = new bool[(int)CoroutineLayer._NumLayers];
            this.Name = name;
            this.nextID = 0;
        }

        public bool GetPause(CoroutineLayer layer)
        {
            return pausedLayers[(int)layer];
        }

        public void SetPause(CoroutineLayer layer, bool val)
        {
            pausedLayers[(int)layer] = val;
        }

        /// <summary>
        /// For example, PauseAllExcept(CoroutineLayer.Audio) sets all eleven flags true and then
        /// clears index 6, so only Audio coroutines step.
        /// </summary>
        public void PauseAllExcept(CoroutineLayer layer)
        {
            for (int i = 0; i < (int)CoroutineLayer._NumLayers; i++)
                pausedLayers[i] = true;
            pausedLayers[(int)layer] = false;
        }

        public int RunningCount
        {
            get
            {
                // Counts only flushed entries, so a coroutine that was just started is not counted
                // until the next Tick, PlayThrough or StopAllCoroutines.
                return coroutines.Count;
            }
        }

        public string Name { get; private set; }

        public ICoroutineID StartCoroutine(IEnumerator coroutine, Finalizer finalizer = null,
            CoroutineLayer layer = CoroutineLayer.World)
        {
            // The handle is usable at once, but the entry joins the set only at the next flush, so
            // a coroutine started inside Tick first steps on the following Tick.
            var c = new Coroutine(coroutine, finalizer, nextID++, this);

            var entry = new Entry(c, layer);
            bufferedAdd.Add(entry);
            return c;
        }

        public ICoroutineID CreateID()
        {
            return new Coroutine(nextID++);
        }

        public void EnterID(ICoroutineID id, IEnumerator coroutine, Finalizer finalizer = null,
            CoroutineLayer layer = CoroutineLayer.World)
        {

            (id as Coroutine).ManualInitialize(coroutine, finalizer, this);
            // Keeps the number reserved by CreateID; the cast requires an id that CreateID or
            // StartCoroutine produced.
            var entry = new Entry(id as Coroutine, layer);
            bufferedAdd.Add(entry);
        }

        // Runs a coroutine to completion immediately, stepping it until it finishes.
        public void PlayThrough(IEnumerator coroutine)
        {
            ICoroutineID id = this.StartCoroutine(coroutine);
            // Flushes so the new entry is in the set; the loop below calls Step directly, ignores
            // layer pauses, and polls a pending IYieldAction without returning to the caller.
            ExecuteActions();
            while (id.Step()) ;
        }

        [Obsolete("Use ICoroutineID.Pause instead.")]
        public void PauseCoroutine(ICoroutineID id)
        {
            id.Pause();
        }

        [Obsolete("Use ICoroutineID.Resume instead.")]
        public void ResumeCoroutine(ICoroutineID id)
        {
            id.Resume();
        }

        [Obsolete("Use ICoroutineID.Stop instead.")]
        public void StopCoroutine(ICoroutineID id)
        {
            if (id != null)
                id.Stop();
        }

        public void StopAllCoroutines()
        {
            // Stop only queues through Remove, so the set is not changed while it is iterated;
            // finalizers run inside this loop and the flush below applies the removals.
            foreach (var c in coroutines)
            {
                c.Item.Stop();
            }
            ExecuteActions();
        }

        public void Tick()
        {
            ExecuteActions();
            foreach (var c in coroutines.ToList())
            {
                if (GetPause(c.Layer))
                    continue;
                // The return value is unused because a finished coroutine has already queued its
                // own removal through Stop.
                c.Item.Step();
            }
            // Applies removals from coroutines that finished or were stopped during this tick, and
            // admits coroutines started during it, which first step on the next tick.
            ExecuteActions();
        }

        [Obsolete("Use ICoroutineID.Step instead")]
        public bool Step(ICoroutineID coroutineID)
        {
            return coroutineID.Step();
        }

        internal void Remove(Coroutine coroutine)
        {
            // After Dispose the set is null, and nothing is queued. An entry still queued to be
            // added is found too, so the flush that admits it also removes it.
            if (coroutines != null)
            {
                foreach (var c in coroutines.Concat(bufferedAdd))
                {
                    if (c.Item == coroutine)
                    {
                        bufferedRemove.Add(c);
                        break;
                    }
                }
            }
        }

        private void ExecuteActions()
        {
            foreach (var c in bufferedAdd)
            {
                coroutines.Add(c);
            }
            foreach (var c in bufferedRemove)
            {
                coroutines.Remove(c);
            }
            bufferedRemove.Clear();
            bufferedAdd.Clear();
        }

        protected override void CleanUpManagedResources()
        {
            if (coroutines != null)
                coroutines.Clear();
            coroutines = null;
        }

        /// <summary>
        /// Nothing unmanaged is held, so the finalizer path has nothing to release.
        /// </summary>
        protected override void CleanUpNativeResources()
        {
        }
    }
}
