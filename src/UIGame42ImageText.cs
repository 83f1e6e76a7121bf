using UnityEngine;
using UnityEngine.UI;

namespace Game42
{
    internal class UIGame42ImageText : MonoBehaviour
    {
        [SerializeField] private Image[] m_DigitImgs;

        /// <summary> Shows the number with one digit image per figure; the images left over are hidden. </summary>
        internal void grd(int num)
        {
            string digits = num.ToString ();
            for (int i = 0; i < m_DigitImgs.Length; i++)
            {
                m_DigitImgs[i].gameObject.SetActive (i < digits.Length);
                if (i < digits.Length)
                {
                    m_DigitImgs[i].sprite = Resources.Load<Sprite> ("Digit/" + digits[i]);
                }
            }
        }
    }
}
