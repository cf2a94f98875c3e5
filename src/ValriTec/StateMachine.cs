/*
 * A small state machine keyed by names (enum values or strings, by their text). Update runs the
 * current state's callback; ProcessTriggerEvent follows the current state's transition for that
 * trigger at once: the transition's callback, the switch, then its enter callback. A trigger with
 * no transition from the current state is ignored.
 */
using System;
using System.Collections.Generic;

namespace ValriTec
{
    public class StateMachine
    {
        public class State
        {
            public string name;
            public Action onUpdate;
            public readonly Dictionary<string, Transition> transitions = new Dictionary<string, Transition>();
        }

        public class Transition
        {
            public State to;
            public Action onTransition;
            public Action onEnter;
        }

        private readonly Dictionary<string, State> _states = new Dictionary<string, State>();

        public State CurrentState { get; private set; }

        public void CreateState(object key, Action onUpdate)
        {
            State state = new State();
            state.name = key.ToString();
            state.onUpdate = onUpdate;
            _states[state.name] = state;
        }

        public void CreateTransition(object from, object to, object trigger, Action onTransition = null, Action onEnter = null)
        {
            Transition transition = new Transition();
            transition.to = _states[to.ToString()];
            transition.onTransition = onTransition;
            transition.onEnter = onEnter;
            _states[from.ToString()].transitions[trigger.ToString()] = transition;
        }

        public void SetCurrentState(object key)
        {
            CurrentState = _states[key.ToString()];
        }

        public void Update()
        {
            if (CurrentState != null && CurrentState.onUpdate != null)
            {
                CurrentState.onUpdate();
            }
        }

        public void ProcessTriggerEvent(object trigger)
        {
            Transition transition;
            if (CurrentState == null || !CurrentState.transitions.TryGetValue(trigger.ToString(), out transition))
            {
                return;
            }
            if (transition.onTransition != null)
            {
                transition.onTransition();
            }
            CurrentState = transition.to;
            if (transition.onEnter != null)
            {
                transition.onEnter();
            }
        }
    }
}
