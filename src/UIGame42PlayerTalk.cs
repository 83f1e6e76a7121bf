using UnityEngine;
using UnityEngine.UI;

namespace Game42
{
    internal class UIGame42PlayerTalk : MonoBehaviour
    {
        [SerializeField] private Text m_TalkTxt;

        /// <summary> Shows the bubble with the text and plays the clip the text names, or hides it. </summary>
        internal void Set(bool show, string text, AudioClip[] clips)
        {
            gameObject.SetActive (show);
            if (show)
            {
                m_TalkTxt.text = text;
                AudioClip clip = System.Array.Find (clips, a => a.name == text);
                if (clip != null)
                {
                    LMMonoSingleton<SoundManager>.GetInstance ().PlaySound (clip);
                }
            }
        }
    }
}
