/// <summary>
/// Events of the GlobalObserver hub.
/// </summary>
public enum SlotEvents
{
    INIT_USER_DATA,
    INIT_SOCKET,
    LOAD_CONFIG,
    SHOW_ADS,
    HIDE_ADS
}
