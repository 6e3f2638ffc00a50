namespace SharedLibrary.Code
{
    public enum ParameterType
    {
        Decimal,
        Byte,
        Word,
        Long,
        String,
        // the viewer names the same kinds of value so: numbers of 1, 2 and 4 bytes, text, a number as text
        Number8 = Byte,
        Number16 = Word,
        Number32 = Long,
        BYTE = Byte,
        INT16 = Word,
        INT32 = Long,
        VARIABLE_TEXT = String,
        VARIABLE_BIGINT = Decimal
    }
}
