namespace SharedLibrary.Code
{
    public enum CommandTrigger
    {
        OnLoad,
        OnExit,
        OnClick,
        OnClicked,
        OnDoubleClick,
        OnPressed,
        OnReleased,
        OnRelease,
        OnButtonDown,
        OnButtonUp,
        OnHoldDown,
        OnChange,
        OnValueChanged,
        OnValueChanging,
        OnStatusChange,
        OnSpecialValue,
        OnIndicatorOn,
        OnIndicatorOff,
        OnIfClauseTrue,
        OnTimer,
        FaderMouseUp,
        FaderValueSet,
        AfterMediaPlayback,
        Button,
        ButtonClickObjectIndex,
        CLICK,
        Executed,
        Load,

        // Names the viewer runs commands under, for the trigger the designer gives them
        TimerTicked = OnTimer,
        START_IF_COMMAND = OnIfClauseTrue,
        MacroFunctionTrigger = Executed
    }
}
