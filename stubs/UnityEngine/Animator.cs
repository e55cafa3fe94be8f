// Stand-in for UnityEngine.Animator and RuntimeAnimatorController (Unity animation): with a controller, a state
// starts when played or by its trigger, runs for its length (then its next state) and calls its events on time.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller;

        RuntimeAnimatorController.State _state;
        float _time;
        int _nextEvent;

        public void Play(string stateName) { Enter(Find(s => s.name == stateName)); }

        // A trigger no state answers is dropped.
        public void SetTrigger(string name) { Enter(Find(s => s.trigger == name)); }

        RuntimeAnimatorController.State Find(Predicate<RuntimeAnimatorController.State> match)
        {
            return m_Controller == null ? null : m_Controller.states.Find(match);
        }

        void Enter(RuntimeAnimatorController.State state)
        {
            if (state != null)
            {
                _state = state;
                _time = 0f;
                _nextEvent = 0;
            }
        }

        void Update()
        {
            RuntimeAnimatorController.State state = _state;
            if (state == null)
            {
                return;
            }
            _time += Time.deltaTime;
            // An event's method runs on every MonoBehaviour of this object that has it (as SendMessage); it may start
            // another state.
            while (_state == state && _nextEvent < state.events.Count && state.events[_nextEvent].time <= _time)
            {
                string function = state.events[_nextEvent++].function;
                foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
                {
                    Msg.Send(behaviour, Msg.Find(behaviour.GetType(), function, Type.EmptyTypes));
                }
            }
            if (_state == state && _time >= state.length)
            {
                _state = null;
                Play(state.next);
            }
        }
    }

    public class RuntimeAnimatorController : Object
    {
        [Serializable]
        public class State
        {
            public string name;
            public string trigger;
            public float length;
            public string next;
            public List<Event> events = new List<Event>();
        }

        [Serializable]
        public class Event
        {
            public float time;
            public string function;
        }

        public List<State> states = new List<State>();

        protected RuntimeAnimatorController() { }
    }
}
