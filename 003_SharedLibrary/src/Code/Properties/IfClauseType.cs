namespace SharedLibrary.Code.Properties
{
    /// <summary>
    /// Comparison of an if clause: ==, !=, &lt;, &lt;=, &gt;, &gt;=.
    /// </summary>
    public enum IfClauseType
    {
        Equal,
        NotEqual,
        Less,
        LessOrEqual,
        Greater,
        GreaterOrEqual
    }
}
