using GameServerStub;
using UnityEngine;
using UnityEngine.UI;

namespace Game42
{
    /// <summary> The table's root in the scene. </summary>
    internal class UIGame42Root : MonoBehaviour
    {
        [SerializeField] private GameObject[] m_SystemPanels;
        [SerializeField] private Text m_SystemChairTxt;

        internal static UIGame42Root Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        /// <summary> Shows the system panel of that kind for that chair and hides the others. </summary>
        internal void RefreshSystemPanel(int kind, int chairId)
        {
            for (int i = 0; i < m_SystemPanels.Length; i++)
            {
                m_SystemPanels[i].SetActive (i == kind);
            }
            m_SystemChairTxt.text = chairId.ToString ();
        }

        /// <summary> The own seat's request to cancel auto-play. </summary>
        internal void hal()
        {
            GameServer.Send ("CancelAuto");
        }
    }
}
