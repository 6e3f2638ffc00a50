namespace SharedLibrary.Helper
{
    /// <summary>
    /// Time spans in DateTime ticks (100 ns).
    /// </summary>
    public static class SCSecond
    {
        public const long Millisecond = 10000;
        public const long Second = 1000 * Millisecond;
    }
}
