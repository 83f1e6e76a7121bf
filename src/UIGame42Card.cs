using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game42
{
    /// <summary> One card view of a hand: the face over its back, and the shine. </summary>
    internal class UIGame42Card : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] private Image m_FaceImg;
        [SerializeField] private Image m_ShineImg;

        private UIGame42PlayerCard _hand;

        /// <summary> The tag the card was chosen with; -1 while it is not chosen. </summary>
        internal int Page { get; set; }

        internal void Init(UIGame42PlayerCard hand)
        {
            _hand = hand;
            Page = -1;
        }

        /// <summary> Draws the face of the value, or hides it to show the back. </summary>
        internal void ShowFace(bool show, int value)
        {
            m_FaceImg.gameObject.SetActive (show);
            if (show)
            {
                m_FaceImg.sprite = Resources.Load<Sprite> ("Card/" + value);
            }
        }

        internal void ShowShine(Sprite sp)
        {
            m_ShineImg.sprite = sp;
            m_ShineImg.gameObject.SetActive (true);
        }

        internal void HideShine()
        {
            m_ShineImg.gameObject.SetActive (false);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            _hand.BeginDrag (this);
        }

        public void OnDrag(PointerEventData eventData)
        {
            _hand.Drag (this, eventData.position);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            _hand.EndDrag (this);
        }
    }
}
