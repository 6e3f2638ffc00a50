using SharedLibrary.Code.Properties;

namespace priberel.AppCode
{
    /// <summary>
    /// Shared definitions of the command executor.
    /// </summary>
    public static class Definitions
    {
        /// <summary>
        /// How a control shows a status it is given, keyed by the control's object type:
        /// indicators queue it as on/off in the executor's temporary list, labels show it as text.
        /// </summary>
        public enum IndicatorType
        {
            IndicatorTypeWithTemporaryControl = (int)ObjectType.Indicator,
            DynamicLabel = (int)ObjectType.Label
        }
    }
}
