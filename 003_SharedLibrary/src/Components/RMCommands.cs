namespace SharedLibrary.Components
{
    /// <summary>
    /// Display names and descriptions ("NAME_DESC") of device commands; null when a command has
    /// no entry, so the caller shows the command's own name.
    /// </summary>
    public static class RMCommands
    {
        public static string GetString(string key)
        {
            return RM.GetString(key);
        }
    }
}
