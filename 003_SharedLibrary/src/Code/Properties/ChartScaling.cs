namespace SharedLibrary.Code.Properties
{
    public enum ChartScaling
    {
        Secondi,
        Minutes,
        Hours
    }
}
