// Working replacement for the UnibusEvent bus, written from its callers in src/: values are
// dispatched on string tags to the handlers bound for that tag and type.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnibusEvent
{
    public static class Unibus
    {
        private sealed class Binding
        {
            public Delegate Handler;
            public bool Bound = true;
        }

        private static readonly Dictionary<string, List<Binding>> bindings = new Dictionary<string, List<Binding>>();

        /// <summary>Calls every handler bound for this tag and type; one bound during the dispatch
        /// hears the next one, one unbound during it is not called.</summary>
        public static void Dispatch<T>(string tag, T value)
        {
            if (!bindings.TryGetValue(tag, out List<Binding> list)) return;
            foreach (Binding binding in list.ToArray())
            {
                if (binding.Bound && binding.Handler is Action<T> handler) handler(value);
            }
        }

        /// <summary>A dispatch without a value, received by the handlers bound for int.</summary>
        public static void DispatchTag(string tag) => Dispatch(tag, 0);

        /// <summary>The handler hears the tag until the behaviour is disabled or destroyed.</summary>
        public static void BindUntilDisable<T>(this MonoBehaviour behaviour, string tag, Action<T> handler)
        {
            if (!bindings.TryGetValue(tag, out List<Binding> list)) bindings[tag] = list = new List<Binding>();
            var binding = new Binding { Handler = handler };
            list.Add(binding);
            behaviour.disabled += () =>
            {
                binding.Bound = false;
                list.Remove(binding);
            };
        }
    }
}
