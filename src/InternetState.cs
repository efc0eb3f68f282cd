public enum InternetState
{
    /// <summary>
    /// The first member is 0, so a default InternetState is disable.
    /// </summary>
    disable,
    enable
}
