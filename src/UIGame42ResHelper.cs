/*
 * Exposes the scene's shine sprites and talk clips to the seats. Awake publishes the most recent
 * instance as Instance, and both properties return the serialized arrays themselves rather than
 * copies.
 */
using UnityEngine;

namespace Game42
{
    /// <summary> The scene's holder of the resources the seats share. </summary>
    internal class UIGame42ResHelper : MonoBehaviour
    {
        [SerializeField] private Sprite[] m_ShineSprites;
        [SerializeField] private AudioClip[] m_TalkClips;

        internal static UIGame42ResHelper Instance { get; private set; }

        internal Sprite[] ShineSprites
        {
            get { return m_ShineSprites; }
        }

        internal AudioClip[] TalkClips
        {
            get { return m_TalkClips; }
        }

        private void Awake()
        {
            Instance = this;
        }
    }
}
