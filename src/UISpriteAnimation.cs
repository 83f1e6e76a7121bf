using UnityEngine;
using UnityEngine.UI;

namespace Game42
{
    /// <summary> Plays a frame animation on the image beside it. </summary>
    internal class UISpriteAnimation : MonoBehaviour
    {
        [SerializeField] private Sprite[] m_Frames;
        [SerializeField] private float m_FrameRate = 12f;

        private bool _isPlaying;
        private float _time;

        /// <param name="play"> true : play from the first frame | false : stop </param>
        internal void cds(bool play)
        {
            _isPlaying = play;
            _time = 0f;
        }

        private void Update()
        {
            if (!_isPlaying) return;
            _time += Time.deltaTime;
            GetComponent<Image> ().sprite = m_Frames[(int)(_time * m_FrameRate) % m_Frames.Length];
        }
    }
}
