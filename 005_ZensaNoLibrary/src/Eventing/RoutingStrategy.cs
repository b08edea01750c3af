namespace ZensaNoLibrary.Eventing
{
    /// <summary>
    /// How a RoutedEventEx travels: up through the ancestors, only to the element raising it, or
    /// down from the root.
    /// </summary>
    public enum RoutingStrategy
    {
        Bubble,
        Direct,
        Tunnel
    }
}
