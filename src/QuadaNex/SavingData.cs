namespace QuadaNex
{
    /// <summary>
    /// The game's saved values, kept through the encrypted save layer that GameController sets up.
    /// </summary>
    public static class SavingData
    {
        public static string GetStringData(string key, string defaultValue)
        {
            return EncryptedPlayerPrefs.GetString(key, defaultValue);
        }

        public static int GetIntData(string key, int defaultValue)
        {
            return EncryptedPlayerPrefs.GetInt(key, defaultValue);
        }

        public static void SetData(string key, int value)
        {
            EncryptedPlayerPrefs.SetInt(key, value);
        }

        public static void SetData(string key, string value)
        {
            EncryptedPlayerPrefs.SetString(key, value);
        }
    }
}
