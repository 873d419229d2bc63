/*
 * Advances one iterator-based coroutine a step at a time, treating a yielded IEnumerator as a
 * nested coroutine. The iterator that yielded it is pushed on a stack and resumed once the nested
 * one is exhausted. A yielded null continues on the next Step, a yielded IYieldAction is polled
 * until it allows continuing, and any other value throws CoroutineException. Step joins the
 * ShouldRun gate to RunCurrent and calls Stop when the outermost iterator ends. Stop marks the
 * coroutine inactive, queues its removal from the Manager and runs the finalizer.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Coroutines
{
    // A specific instance of a coroutine that has been started.
    internal class Coroutine : ICoroutineID, IEquatable<Coroutine>
    {
        /// <summary>
        /// Suspended parent iterators with the innermost parent on top; each waits for the nested
        /// enumerator it yielded to finish.
        /// </summary>
        private Stack<IEnumerator> stack;
        /// <summary>
        /// The iterator that RunCurrent advances next; its Current value is what ShouldRun
        /// inspects.
        /// </summary>
        private IEnumerator current;
        private Finalizer finalizer;
        private int id;
        private Manager manager;

        /// <summary>
        /// Used by Manager.CreateID: stack, current and manager stay null until ManualInitialize
        /// runs, so that call must come before Step.
        /// </summary>
        public Coroutine(int id)
        {
            this.id = id;
        }

        public Coroutine(IEnumerator enumerator, Finalizer finalizer, int id, Manager manager)
        {
            this.id = id;
            ManualInitialize(enumerator, finalizer, manager);
        }

        /// <summary>
        /// Builds a fresh stack and sets Active true and Paused false, so calling it on a stopped
        /// coroutine makes it runnable again.
        /// </summary>
        public void ManualInitialize(IEnumerator enumerator, Finalizer finalizer, Manager manager)
        {
            this.finalizer = finalizer;
            this.manager = manager;
            stack = new Stack<IEnumerator>();
            current = enumerator;

            Active = true;
            Paused = false;
        }

        // Whether the coroutine is paused.
        public bool Paused { get; private set; }

        // Whether the coroutine is still running (false once it has been stopped).
        public bool Active { get; private set; }

        /// <summary>
        /// Decides from the last yielded value whether this Step may advance the iterator; a paused
        /// or stopped coroutine never advances.
        /// </summary>
        private bool ShouldRun()
        {
            if (Paused || !Active)
            {
                return false;
            }
            if (current.Current == null)
            {
                return true;
            }
            var waitCondition = current.Current as IYieldAction;
            if (waitCondition != null)
            {
                bool shouldRun;
                try
                {
                    // Polled on every Step while this action is current; false leaves the iterator
                    // where it is, so the wait repeats on the next Step.
                    shouldRun = waitCondition.ContinueExecute();
                }
                catch (Exception e)
                {
                    throw new CoroutineException(string.Format("An exception was thrown during a wait condition ({0}) returned from coroutine {1}.\n{2}",
                        waitCondition, this.id, e));
                }

                return shouldRun;
            }
            if (current.Current is IEnumerator)
            {
                // If we are about to start a sub-coroutine, always return true.
                return true;
            }
            // For example, yield return 5 lands here with type System.Int32.
            throw new CoroutineException(string.Format("Unknown return value from coroutine {0}. Return type was {1}", id, current.Current.GetType().FullName));
        }

        private bool RunCurrent()
        {
            try
            {
                if (current.MoveNext())
                {
                    // Start a sub-enumerator.
                    var returned = current.Current as IEnumerator;
                    if (returned != null)
                    {
                        // The parent keeps the nested enumerator as its Current, so once popped
                        // back, ShouldRun takes the IEnumerator branch and the parent moves past
                        // that yield on the next Step.
                        stack.Push(current);
                        current = returned;
                    }

                    return true;
                }
                // The current iterator is exhausted but a parent waits; the parent is only
                // advanced on the next Step, not in this one.
                if (stack.Count > 0)
                {
                    current = stack.Pop();
                    return true;
                }
            }
            catch (Exception e)
            {
                throw new CoroutineException(string.Format("An exception was thrown during the execution of the coroutine {0}.\n{1}", id, e));
            }

            return false;
        }

        public override string ToString()
        {
            return String.Format("{0}, Stack size {1}, Finalizer {2}", id.ToString(), stack.Count.ToString(), finalizer != null ? "true" : "false");
        }

        public void Stop()
        {
            // Set first so ShouldRun refuses further steps even if the finalizer throws.
            Active = false;
            // Only queues removal; the manager's set changes at its next flush.
            if (manager != null)
                manager.Remove(this);
            if (finalizer != null)
            {
                try
                {
                    finalizer(this);
                }
                catch (Exception e)
                {
                    throw new CoroutineException(string.Format("An exception was thrown during the finalizer for coroutine {0}.\n{1}", id, e));
                }
                finally
                {
                    // Cleared even when the finalizer throws, so a repeated Stop never calls it
                    // twice.
                    this.finalizer = null;
                }
            }
        }
        
        public void Pause()
        {
            Paused = true;
        }

        public void Resume()
        {
            Paused = false;
        }

        // Steps the coroutine once.
        // Returns false once the coroutine has finished.
        public bool Step()
        {
            // A paused, stopped or waiting coroutine returns true without advancing; false comes
            // only from RunCurrent finding the outermost iterator exhausted.
            if (ShouldRun())
            {
                bool running = RunCurrent();
                if (!running)
                    Stop();

                return running;
            }

            return true;
        }

        public bool Equals(Coroutine other)
        {
            return id == other.id && manager == other.manager;
        }
    }
}
