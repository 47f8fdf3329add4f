/*
 * Holds the consumer key and secret as a ScriptableObject asset, reached through the private
 * Instance property.
 */
using UnityEngine;


public class TwitterSettings : ScriptableObject
{
    private static TwitterSettings instance;

    [SerializeField]
    public string CONSUMER_KEY = string.Empty;

    [SerializeField]
    public string CONSUMER_SECRET = string.Empty;

    static string TwitterSettingPath = "Resources";
    static string TwitterSettingsAssetName = "TwitterSettings";
    static string TwitterSettingsAssetExtension = ".asset";

    private static TwitterSettings Instance
    {
        get
        {
            // Loaded once and cached; if no TwitterSettings asset exists under Resources, an
            // in-memory instance with an empty key and secret is used instead.
            if (instance == null)
            {
                instance = Resources.Load(TwitterSettingsAssetName) as TwitterSettings;

                if (instance == null)
                {
                    // If not found, autocreate the asset object.
                    instance = CreateInstance<TwitterSettings>();
                }
            }

            return instance;
        }
    }
}
