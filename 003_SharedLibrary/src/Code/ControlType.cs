namespace SharedLibrary.Code
{
    public enum ControlType
    {
        Text,
        Boolean,
        MinMax,
        MinMaxHex,
        StringList,
        IPAddress,
        MACAddress,
        ChooseAddress,
        ChooseDevice,
        ChooseMacroFunction,
        ChooseSystemVariable,
        ChooseSystemVariableOrText,
        ChooseSystemVariableTextOrUrl,
        Movie,
        VLCPlayer
    }
}
