// Stand-in for Firebase Remote Config: no network and no fetched values, so every key answers its
// default, the empty value (BooleanValue false).
namespace Firebase.RemoteConfig
{
    /// <summary>A config value, held as text as the service sends it.</summary>
    public struct ConfigValue
    {
        private readonly string text;

        internal ConfigValue(string text)
        {
            this.text = text;
        }

        /// <summary>True for "true"/"1"/"yes"/"on" (any case); false for anything else, the empty default included.</summary>
        public bool BooleanValue
        {
            get
            {
                switch ((text ?? "").Trim().ToLowerInvariant())
                {
                    case "true": case "1": case "yes": case "on": return true;
                    default: return false;
                }
            }
        }
    }
}

/// <summary>Global namespace, as the game calls it without a Firebase using.</summary>
public static class FirebaseRemoteConfig
{
    /// <summary>The value of key in namespace ns (null: the default namespace): always the empty default here.</summary>
    public static Firebase.RemoteConfig.ConfigValue GetValue(string key, string ns)
    {
        return new Firebase.RemoteConfig.ConfigValue(string.Empty);
    }
}
