/// <summary>
/// Sound table ("sound") ids of the interface and battle cues played by id. A skill's sound column
/// is cast to this type, so any table id is a valid value.
/// </summary>
public enum SOUND_ID
{
    SOUND_ID_BUTTONONCLICK = 1,
    SOUND_ID_SPECIALBUTTONCLICK = 2,
    SOUND_ID_OPENUI = 3,
    SOUND_ID_CLOSEUI = 4,
    SOUND_ID_STARTDOWN = 5,
    SOUND_ID_ONETWOTHREE = 6,
    SOUND_ID_RESURRECTION = 7,
    SOUND_ID_CreateBuff = 8,
}
