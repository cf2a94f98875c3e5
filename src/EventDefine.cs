/*
 * The events sent through EventNode trees, and the listener interface that receives them.
 */

public enum EventDefine
{
    Sound_UIBtnClick_Normal,
    Sound_ModifySoundVolume,
    Sound_ModifyMusicVolume,
    Sound_SaveVolume,
    Knife_SetAppleCnt,
}

public interface IEventListener
{
    /// <summary>
    /// Returns true to consume the event, so no later listener receives it.
    /// </summary>
    bool HandlerEvent(EventDefine id, object param1 = null, object param2 = null);

    /// <summary>
    /// Listeners with a higher priority receive an event first.
    /// </summary>
    int EventPriority { get; }
}
