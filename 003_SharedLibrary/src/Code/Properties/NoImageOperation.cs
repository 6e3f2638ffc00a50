namespace SharedLibrary.Code.Properties
{
    public enum NoImageOperation
    {
        None,
        DefaultImage,
        Text,
        Hide
    }
}
