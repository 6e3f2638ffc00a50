namespace SharedLibrary.Code.Templates
{
    public enum ObjectShape
    {
        Unspecified,
        RoundedRectangle,
        Ellipse
    }
}
