using UnityEngine;

namespace Game42
{
    internal static class HeadIconHelper
    {
        /// <summary> The head sprite of an icon id. </summary>
        internal static Sprite GetSprite(int headIcon)
        {
            return Resources.Load<Sprite> ("Head/" + headIcon);
        }
    }
}
