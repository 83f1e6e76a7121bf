using UnityEngine;

namespace Game42
{
    internal class UIGame42PlayerLack : MonoBehaviour
    {
        [SerializeField] private GameObject[] m_Marks;

        /// <summary> Shows the marker of each number the seat lacks; null or empty hides them all. </summary>
        internal void Set(int[] lack)
        {
            for (int i = 0; i < m_Marks.Length; i++)
            {
                m_Marks[i].SetActive (lack != null && System.Array.IndexOf (lack, i) >= 0);
            }
        }
    }
}
