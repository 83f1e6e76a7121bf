/*
 * Fills and shows the scene's single profile page. Awake records the instance in a static field,
 * and the static Open uses it to show the page and write the head, nickname, both chip totals and
 * the own-seat marker, so Awake must run before Open. Chip totals use commas at font size 22, so
 * 12000 shows as "12,000".
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game42
{
    /// <summary> The profile page in the scene, opened from a seat's head. </summary>
    internal class UIGame42ProfilePage : MonoBehaviour
    {
        [SerializeField] private Image m_HeadImg;
        [SerializeField] private Text m_NicknameTxt;
        [SerializeField] private Text m_ChipsTxt;
        [SerializeField] private Text m_AllPacketTxt;
        [SerializeField] private GameObject m_MySeatRoot;

        private static UIGame42ProfilePage _instance;

        private void Awake()
        {
            _instance = this;
        }

        internal static void Open(int headIcon, string nickName, long totalJetton, long allPacketJetton, bool isMySeat)
        {
            _instance.gameObject.SetActive (true);
            _instance.m_HeadImg.sprite = HeadIconHelper.GetSprite (headIcon);
            _instance.m_NicknameTxt.text = nickName;
            oi.hek (_instance.m_ChipsTxt, totalJetton, true, 22);
            oi.hek (_instance.m_AllPacketTxt, allPacketJetton, true, 22);
            _instance.m_MySeatRoot.SetActive (isMySeat);
        }
    }
}
