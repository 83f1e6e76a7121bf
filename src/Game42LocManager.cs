using UnityEngine;

namespace Game42
{
    internal class Game42LocManager : LMMonoSingleton<Game42LocManager>
    {
        /// <summary> The clip of a sound type. </summary>
        internal AudioClip GetSound(Game42SoundType type)
        {
            return Resources.Load<AudioClip> ("Sound/" + type);
        }
    }
}
