using System.Collections.Generic;
using UnityEngine;

namespace Game42
{
    /// <summary>
    /// A seat's hand in one layout. Each card view rests at the origin of its own slot, and the
    /// slots of a hand of n are spread around the hand's centre.
    /// </summary>
    internal class UIGame42PlayerCard : MonoBehaviour
    {
        [SerializeField] private UIGame42Card[] m_Cards;
        [SerializeField] private GameObject m_TagRoot;

        internal System.Action<int[]> onDragEndCardSync;

        private float _space;
        private int _count;
        private int[] _cards = new int[0];
        private bool _isMySeat;
        private bool _isFaceUp;
        private bool _isControllable = true;
        private UIGame42Card _dragCard;

        #region Systems
        internal void Init(UIWhirlScp.Kind kind)
        {
            // The vertical screen is narrower, so its cards sit closer together.
            _space = kind == UIWhirlScp.Kind.Horizontal ? 64f : 48f;
            for (int i = 0; i < m_Cards.Length; i++)
            {
                m_Cards[i].Init (this);
            }
            InitHideCards ();
        }

        /// <summary> Drops a drag that is under way. </summary>
        internal void ResetSys()
        {
            _dragCard = null;
        }
        #endregion

        #region Properties
        internal int Count
        {
            set { SetCount (value); }
        }
        #endregion

        #region Methods.Public
        internal void SetCount(int count)
        {
            _count = count;
            InitHideCards ();
            UpdatePos (count);
        }

        internal void InitHideCards()
        {
            for (int i = 0; i < m_Cards.Length; i++)
            {
                m_Cards[i].gameObject.SetActive (i < _count);
            }
        }

        internal void UpdatePos(int count)
        {
            for (int i = 0; i < count && i < m_Cards.Length; i++)
            {
                m_Cards[i].transform.parent.localPosition = new Vector3 ((i - (count - 1) / 2f) * _space, 0f, 0f);
            }
        }

        internal void ResetCardPos()
        {
            for (int i = 0; i < m_Cards.Length; i++)
            {
                m_Cards[i].transform.localPosition = Vector3.zero;
            }
        }

        /// <summary> The card view at that display index, null outside the hand. </summary>
        internal UIGame42Card GetTargetCard(int index)
        {
            return index >= 0 && index < m_Cards.Length ? m_Cards[index] : null;
        }

        internal UIGame42Card GetLastCard()
        {
            return m_Cards[m_Cards.Length - 1];
        }

        /// <summary> The own hand's values in display order; ShowKeys draws them. </summary>
        internal void CardList(int[] cards)
        {
            _cards = cards;
        }

        internal void ShowKeys()
        {
            for (int i = 0; i < m_Cards.Length; i++)
            {
                DrawFace (i);
            }
        }

        /// <summary> While playing, the own seat sees its faces and the others see backs. </summary>
        internal void ShowMyKeys(bool isMySeat, bool isPlaying)
        {
            _isMySeat = isMySeat;
            _isFaceUp = isMySeat && isPlaying;
            ShowKeys ();
        }

        /// <summary> Shows another seat's cards face up. </summary>
        internal void ShowModle(int[] cards)
        {
            _cards = cards;
            _isFaceUp = true;
            SetCount (cards.Length);
            ShowKeys ();
        }

        /// <summary> With open, raises the card holding val as chosen with tag page; else none is chosen. </summary>
        internal void DrawCards(bool open, int val, int page)
        {
            Action ();
            UIGame42Card card = GetTargetCard (System.Array.IndexOf (_cards, val));
            if (open && card != null)
            {
                card.Page = page;
                card.transform.localPosition = new Vector3 (0f, 20f, 0f);
            }
        }

        /// <summary> Ends the chosen state and puts the cards back at rest. </summary>
        internal void Action()
        {
            ResetTag ();
            ResetCardPos ();
        }

        /// <summary> The card at the index leaves the hand and the rest close up. </summary>
        internal void DrawCard(int index)
        {
            List<int> cards = new List<int> (_cards);
            cards.RemoveAt (index);
            _cards = cards.ToArray ();
            SetCount (_count - 1);
            ShowKeys ();
        }

        internal void IsControllable(bool isControllable)
        {
            _isControllable = isControllable;
        }

        /// <summary> Puts the cards back at their slots in the current order after a drag. </summary>
        internal void Sort()
        {
            UpdatePos (_count);
            ResetCardPos ();
        }

        internal void ShowTag()
        {
            m_TagRoot.SetActive (true);
        }

        internal void HideTag()
        {
            m_TagRoot.SetActive (false);
        }

        /// <summary> Clears the tag of a chosen card. </summary>
        internal void ResetTag()
        {
            for (int i = 0; i < m_Cards.Length; i++)
            {
                m_Cards[i].Page = -1;
            }
        }

        internal void SetShine(int index, Sprite sp)
        {
            UIGame42Card card = ShownCard (index);
            if (card != null)
            {
                card.ShowShine (sp);
            }
        }

        internal void HideShine(int index)
        {
            UIGame42Card card = ShownCard (index);
            if (card != null)
            {
                card.HideShine ();
            }
        }

        /// <summary> Redraws the card after its shine changed. </summary>
        internal void UpdateShine(int index)
        {
            if (ShownCard (index) != null)
            {
                DrawFace (index);
            }
        }
        #endregion

        #region Drag
        internal void BeginDrag(UIGame42Card card)
        {
            if (_isControllable && _isMySeat)
            {
                _dragCard = card;
            }
        }

        internal void Drag(UIGame42Card card, Vector2 position)
        {
            if (card == _dragCard)
            {
                card.transform.position = position;
            }
        }

        /// <summary> Raises the hand's values in their new left-to-right order. </summary>
        internal void EndDrag(UIGame42Card card)
        {
            if (card != _dragCard) return;
            _dragCard = null;
            List<int> order = new List<int> ();
            for (int i = 0; i < _cards.Length; i++)
            {
                order.Add (i);
            }
            order.Sort ((a, b) => m_Cards[a].transform.position.x.CompareTo (m_Cards[b].transform.position.x));
            if (onDragEndCardSync != null)
            {
                onDragEndCardSync (order.ConvertAll (i => _cards[i]).ToArray ());
            }
        }
        #endregion

        #region Methods.Private
        /// <summary> The card at that index among the cards shown; the shine of the others is left alone. </summary>
        private UIGame42Card ShownCard(int index)
        {
            return index >= 0 && index < _count ? m_Cards[index] : null;
        }

        private void DrawFace(int index)
        {
            bool show = _isFaceUp && index < _cards.Length;
            m_Cards[index].ShowFace (show, show ? _cards[index] : -1);
        }
        #endregion
    }
}
