namespace SharedLibrary.Code
{
    public enum ParameterType
    {
        Decimal,
        Byte,
        Word,
        Long,
        String,
        Number8,
        Number16,
        Number32,
        BYTE,
        INT16,
        INT32,
        VARIABLE_TEXT,
        VARIABLE_BIGINT
    }
}
