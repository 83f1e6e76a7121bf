/*
 * Names the sound types; Game42LocManager loads each one as "Sound/" followed by its name.
 */
namespace Game42
{
    internal enum Game42SoundType
    {
        CLICK,
        PLAYER_LAST5S
    }
}
