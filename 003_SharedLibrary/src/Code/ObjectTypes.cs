using SharedLibrary.Code.Properties;

namespace SharedLibrary.Code
{
    /// <summary>
    /// Object kinds as the node publishing layer names its outputs.
    /// </summary>
    public static class ObjectTypes
    {
        public const ObjectType OUT_BUTTON = ObjectType.Button;
        public const ObjectType OUT_LEVER = ObjectType.SWITCH;
    }
}
