/// <summary>
/// Ad placements, named as the config's event keys; save is the PlayerPrefs key of the ad session.
/// </summary>
public enum AdsEvents
{
    enter_game,
    free_coins,
    slot_unlock,
    save
}
