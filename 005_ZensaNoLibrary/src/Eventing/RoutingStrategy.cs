namespace ZensaNoLibrary.Eventing
{
    /// <summary>
    /// How a RoutedEventEx travels: up through the ancestors.
    /// </summary>
    public enum RoutingStrategy
    {
        Bubble
    }
}
