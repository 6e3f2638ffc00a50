namespace priberel.AppCode
{
    /// <summary>
    /// First code byte of the show control commands that the executor treats specially before
    /// (or instead of) sending them.
    /// </summary>
    public static class DigitalCommand
    {
        public const byte GO = 5;
        public const byte GO_EVEN_IN_PROJECT = 25;
        public const byte FADE_SET_GROUP_VALUE = 37;
        public const byte FADE_SET_OUTPUT_VALUE = 38;
        public const byte SWITCH_GROUP_VALUE = 74;
        public const byte LOOP_ENABLE = 85;
    }
}
