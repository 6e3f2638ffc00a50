namespace SharedLibrary.Components
{
    /// <summary>
    /// Display names and descriptions ("LABEL_DESC") of command parameters; null when a parameter
    /// has no entry, so the caller shows the parameter's own label.
    /// </summary>
    public static class RMParameters
    {
        public static string GetString(string key)
        {
            return RM.GetString(key);
        }
    }
}
