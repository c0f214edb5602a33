// Stand-in for the Leanplum SDK (A/B variables and user attributes served by Leanplum's servers).
// There is no server here: a variable keeps the default it was defined with, the user attributes
// are kept, and the download of the variables finishes as soon as the session starts.
using System;
using System.Collections.Generic;

namespace Leanplum
{
    public static class LeanplumClient
    {
        private static readonly Dictionary<string, object> s_variables = new Dictionary<string, object>();
        private static readonly Dictionary<string, object> s_user_attributes = new Dictionary<string, object>();

        public static bool HasStarted { get; private set; }
        public static string UserId { get; private set; }
        public static IDictionary<string, object> UserAttributes { get { return s_user_attributes; } }

        public static void define_variable(string name, object default_value)
        {
            if (!s_variables.ContainsKey(name)) s_variables[name] = default_value;
        }

        /// <summary>The variable's value as the dashboard serves it: here, its default.</summary>
        public static object get_variable(string name)
        {
            object value;
            return s_variables.TryGetValue(name, out value) ? value : null;
        }

        public static void set_user_attributes(IDictionary<string, object> attributes)
        {
            if (attributes == null) return;
            foreach (KeyValuePair<string, object> pair in attributes) s_user_attributes[pair.Key] = pair.Value;
        }

        /// <summary>Starts the session for the user; the variables are "downloaded" at once.</summary>
        public static void start(string user_id, IDictionary<string, object> attributes, Action on_variables_changed)
        {
            UserId = user_id;
            set_user_attributes(attributes);
            HasStarted = true;
            on_variables_changed?.Invoke();
        }
    }
}

namespace LeanplumSDK
{
    /// <summary>The SDK's own entry point, over the same client.</summary>
    public static class Leanplum
    {
        public static void SetUserAttributes(IDictionary<string, object> attributes)
        {
            global::Leanplum.LeanplumClient.set_user_attributes(attributes);
        }
    }
}
