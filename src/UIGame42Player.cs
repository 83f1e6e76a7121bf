/*
 * Drives one seat's player display in a card game. It keeps a horizontal and a vertical copy of
 * each child widget (info panel, hand, lack markers, talk bubble) in step, sending most calls to
 * whichever of each pair is assigned. Seat data lives in a ChairStatus object held by reference:
 * setters write into it, and Refresh repaints both layouts from it after ResetState clears
 * transient state. For the local player's seat, _cardDisplayLst holds the hand order shared by
 * both layouts, and indices into it address card slots in the hand scripts. DOTween drives the
 * turn countdown, the chip flight and the card fly-ins, and their handles are kept so the reset
 * methods can kill them.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using GAPLEProto;
using UnityEngine;
using UnityEngine.UI;

namespace Game42
{
    internal class UIGame42Player : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Child scripts for the horizontal layout. Each may be left unassigned, and nearly every
        /// use checks for null first. ChangeActionState and ClearCard are the exceptions: they call
        /// the hand script of the requested layout directly, so that script has to be assigned.
        /// </summary>
        [Space (10f)]
        [Header ("Child Script Horizontal")]
        [SerializeField] private UIGame42PlayerUI       m_UIScpH;
        [SerializeField] private UIGame42PlayerCard     m_CardScpH;
        [SerializeField] private UIGame42PlayerLack     m_LackScpH;
        [SerializeField] private UIGame42PlayerTalk     m_TalkScpH;
        /// <summary>
        /// Vertical counterparts, driven with the same arguments as the horizontal scripts so both
        /// layouts show the same state.
        /// </summary>
        [Header ("Child Script Vertical")]
        [SerializeField] private UIGame42PlayerUI       m_UIScpV;
        [SerializeField] private UIGame42PlayerCard     m_CardScpV;
        [SerializeField] private UIGame42PlayerLack     m_LackScpV;
        [SerializeField] private UIGame42PlayerTalk     m_TalkScpV;

        /// <summary>
        /// Current turn-countdown tween. Only one runs at a time, because StartCountdown kills the
        /// previous one before creating another.
        /// </summary>
        [Space (10f)] private Tweener        _countdownTw;
        /// <summary>
        /// Chip-flight sequence. OnFlyChipsComplete and the reset methods set it back to null, so a
        /// non-null value means a flight may still be under way; WaitFlyChips relies on this.
        /// </summary>
        private Sequence       _flychipsSeq;
        /// <summary>
        /// Every move, rotate and scale tween started by DrawCard, kept so they can be killed
        /// before a new fly-in or on reset.
        /// </summary>
        private                              List<Tweener> _flycardTwLst = new List<Tweener>();
        /// <summary>
        /// Seat state, held by reference and written in place by most setters. Many methods
        /// dereference it without a check, so SetPlayer, InitPlayer, UpdateData, SetData,
        /// ClearPlayer or RemovePlayer must have bound it before they run.
        /// </summary>
        private ChairStatus    _data;
        /// <summary>
        /// Head icon id parsed from the room member's icon string. It is 0 after a failed parse, -1
        /// after ClearInfo and 0 after ClearPlayer.
        /// </summary>
        private int            _headIcon;
        private bool           _isMySeat;
        private bool           _isRobot;
        /// <summary>
        /// Dealer flag, shown through the panels' IsD call. Compared, SetMember and ClearPlayer
        /// clear it.
        /// </summary>
        private bool           _isD;
        /// <summary>
        /// Local player's hand in display order, shared by both hand layouts. A position in this
        /// list is the slot index passed to the hand scripts.
        /// </summary>
        private List<int> _cardDisplayLst = new List<int>();

        private void Start()
        {
            // Both info panels send head and empty-seat clicks to the same handlers, so either
            // layout opens the same page.
            if (m_UIScpH != null)
            {
                m_UIScpH.onHeadBtnClick += OnHeadBtnClick;
                m_UIScpH.onNoSeatBtnClick += OnNoSeatBtnClick;
            }
            if (m_UIScpV != null)
            {
                m_UIScpV.onHeadBtnClick += OnHeadBtnClick;
                m_UIScpV.onNoSeatBtnClick += OnNoSeatBtnClick;
            }

            // Each hand script is told its orientation and reports the card order after a drag
            // through onDragEndCardSync. Both events feed SetLayout, so a drag in one layout
            // reorders the shared list and redraws both hands.
            if (m_CardScpH != null)
            {
                m_CardScpH.Init (UIWhirlScp.Kind.Horizontal);
                m_CardScpH.onDragEndCardSync += SetLayout;
            }
            if (m_CardScpV != null)
            {
                m_CardScpV.Init (UIWhirlScp.Kind.Vertical);
                m_CardScpV.onDragEndCardSync += SetLayout;
            }
        }

        #region Systems
        /// <summary> 重置 </summary>
        internal void ResetSys()
        {
            // Kill without completing, so OnCountdownComplete does not fire here. ResetState
            // differs: it goes through StartCountdown, which completes the old countdown.
            if (this._countdownTw != null)
            {
                this._countdownTw.Kill ();
                this._countdownTw = null;
            }

            // Fly-in tweens are killed and the list is emptied. This method and ResetAll are the
            // only places the list is cleared.
            _flycardTwLst.ForEach (a => a.Kill ());
            _flycardTwLst.Clear ();

            if (this._flychipsSeq != null)
            {
                this._flychipsSeq.Kill ();
                this._flychipsSeq = null;
            }

            // The slot count is set from the cached display list rather than from _data.cardCount.
            if (this.m_CardScpH != null)
            {
                this.m_CardScpH.ResetSys();
                this.m_CardScpH.InitHideCards ();
                this.m_CardScpH.ResetCardPos ();
                this.m_CardScpH.HideShine (7);
                this.m_CardScpH.Count = _cardDisplayLst.Count;
            }

            if (this.m_CardScpV != null)
            {
                this.m_CardScpV.ResetSys();
                this.m_CardScpV.InitHideCards ();
                this.m_CardScpV.ResetCardPos ();
                this.m_CardScpV.HideShine (7);
                this.m_CardScpV.Count = _cardDisplayLst.Count;
            }

            // Also clears the countdown shown on the panels; the tween itself was already killed
            // above.
            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.StopCountdown ();
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.StopCountdown ();
            }
        }

        /// <summary> 重置 </summary>
        internal void ResetAll()
        {
            // Performs the same steps in the same order as ResetSys.
            if (this._countdownTw != null)
            {
                this._countdownTw.Kill ();
                this._countdownTw = null;
            }

            _flycardTwLst.ForEach (a => a.Kill ());
            _flycardTwLst.Clear ();

            if (this._flychipsSeq != null)
            {
                this._flychipsSeq.Kill ();
                this._flychipsSeq = null;
            }

            if (this.m_CardScpH != null)
            {
                this.m_CardScpH.ResetSys();
                this.m_CardScpH.InitHideCards ();
                this.m_CardScpH.ResetCardPos ();
                this.m_CardScpH.HideShine (7);
                this.m_CardScpH.Count = _cardDisplayLst.Count;
            }

            if (this.m_CardScpV != null)
            {
                this.m_CardScpV.ResetSys();
                this.m_CardScpV.InitHideCards ();
                this.m_CardScpV.ResetCardPos ();
                this.m_CardScpV.HideShine (7);
                this.m_CardScpV.Count = _cardDisplayLst.Count;
            }

            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.StopCountdown ();
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.StopCountdown ();
            }
        }
        #endregion

        #region Properties
        /// <summary> 获取是否我是D家 </summary>
        internal bool IsD
        {
            // IsD and IsDealer read the same dealer flag, which UpdateAllIn and NotifyHaveACard
            // set.
            get
            {
                return _isD;
            }
        }

        /// <summary> 获取是否我是D家 </summary>
        internal bool IsDealer
        {
            get
            {
                return _isD;
            }
        }

        /// <summary>
        /// Returns the same value as HeadIconID.
        /// </summary>
        internal int HeadIcon
        {
            get
            {
                return this._headIcon;
            }
        }

        /// <summary> 获取玩家的头像ID </summary>
        internal int HeadIconID
        {
            get { return this._headIcon; }
        }

        internal string PlayerNickName
        {
            get
            {
                // Returns an empty string with no seat data. PlayerName returns the same field.
                if (_data == null) return string.Empty;
                return _data.playerNickName;
            }
        }

        internal string PlayerName
        {
            get
            {
                if (_data == null) return string.Empty;
                return _data.playerNickName;
            }
        }

        /// <summary> Playerid字符串(对象唯一) </summary>
        internal string PlayerId
        {
            get
            {
                // PlayerId and PlayerUid both return playerid, or an empty string with no seat
                // data. Compared and SetInRoom treat an empty id as an unoccupied seat.
                if (_data == null) return string.Empty;
                return _data.playerid;
            }
        }

        /// <summary> Playerid字符串(对象唯一) </summary>
        internal string PlayerUid
        {
            get
            {
                if (_data == null) return string.Empty;
                return _data.playerid;
            }
        }

        internal int CharId
        {
            get
            {
                // CharId and ChairId both read charId and return -1 with no seat data.
                // OnNoSeatBtnClick passes this value on.
                if (_data == null) return -1;
                return _data.charId;
            }
        }

        internal int ChairId
        {
            get
            {
                if (_data == null) return -1;
                return _data.charId;
            }
        }

        internal bool IsMyData
        {
            get
            {
                // IsMyData and IsSet both return bIsSet. Refresh uses the same field to decide
                // whether to open the panel and fill in name, chips and head.
                if (_data == null) return false;
                return _data.bIsSet;
            }
        }

        internal bool IsSet
        {
            get
            {
                if (_data == null) return false;
                return _data.bIsSet;
            }
        }

        internal bool ChipsMode
        {
            get
            {
                // ChipsMode and IsPlaying both report isPlaying, and return false with no seat
                // data.
                if (_data == null) return false;
                return _data.isPlaying;
            }
        }

        internal bool IsPlaying
        {
            get
            {
                if (_data == null) return false;
                return _data.isPlaying;
            }
        }

        /// <summary> 是否是本人 </summary>
        internal bool IsSelf
        {
            // Only SetPlayer and InitPlayer can set this; every other method that changes the seat
            // clears it.
            get { return _isMySeat; }
        }

        /// <summary> 是否是本人 </summary>
        internal bool IsMySeat
        {
            get { return _isMySeat; }
        }
        #endregion

        #region Methods.Public
        /// <summary>
        /// Sets the slot count on both hands and records it in the seat data. The DrawCard fly-in
        /// calls this with index + 1 once a card lands. SetCardCount does the same.
        /// </summary>
        internal void UpdateCardNum(int num)
        {
            if (this.m_CardScpH != null)
            {
                this.m_CardScpH.Count = num;
            }
            if (this.m_CardScpV != null)
            {
                this.m_CardScpV.Count = num;
            }
            _data.cardCount = num;
        }

        internal void SetCardCount(int num)
        {
            if (this.m_CardScpH != null)
            {
                this.m_CardScpH.Count = num;
            }
            if (this.m_CardScpV != null)
            {
                this.m_CardScpV.Count = num;
            }
            _data.cardCount = num;
        }

        /// <summary> 开启UI状态 </summary>
        internal void OpenUI()
        {
            // Toggles only the info panels' GameObjects; hand, lack and talk widgets are
            // untouched. ShowUI is identical.
            if (m_UIScpH != null)
            {
                this.m_UIScpH.gameObject.SetActive (true);
            }
            if (m_UIScpV != null)
            {
                this.m_UIScpV.gameObject.SetActive (true);
            }
        }

        /// <summary> 开启UI状态 </summary>
        internal void ShowUI()
        {
            if (m_UIScpH != null)
            {
                this.m_UIScpH.gameObject.SetActive (true);
            }
            if (m_UIScpV != null)
            {
                this.m_UIScpV.gameObject.SetActive (true);
            }
        }

        internal void CloseUI()
        {
            // Hides only the info panels. CloseUI and HideUI do the same.
            if (m_UIScpH != null)
            {
                this.m_UIScpH.gameObject.SetActive (false);
            }
            if (m_UIScpV != null)
            {
                this.m_UIScpV.gameObject.SetActive (false);
            }
        }

        internal void HideUI()
        {
            if (m_UIScpH != null)
            {
                this.m_UIScpH.gameObject.SetActive (false);
            }
            if (m_UIScpV != null)
            {
                this.m_UIScpV.gameObject.SetActive (false);
            }
        }

        /// <summary> 通知开始游戏 </summary>
        internal void StartGame()
        {
            // Marks the panels as playing without touching _data.isPlaying, so the next Refresh,
            // through ResetState, sets them back to not playing. BeginPlay is identical.
            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.SetIsPlaying (true);
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.SetIsPlaying (true);
            }
        }

        /// <summary> 通知开始游戏 </summary>
        internal void BeginPlay()
        {
            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.SetIsPlaying (true);
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.SetIsPlaying (true);
            }
        }

        /// <summary>
        /// Returns the card to animate for a card value, as [horizontal, vertical]. For the local
        /// seat the value is looked up in the display list and its slot is fetched; a value missing
        /// from the list gives null entries. For other seats the value is ignored and each hand's
        /// last card is returned. Example: display list [12, 7, 30] and card 7 give slot 1 in both
        /// hands. GetTargetCards is identical.
        /// </summary>
        internal UIGame42Card[] GetTargetCard (int card)
        {
            var cards = new UIGame42Card[2];
            int index = _isMySeat ? _cardDisplayLst.FindIndex (a => a == card) : 0;
            if (this.m_CardScpH != null)
            {
                cards[0] = _isMySeat == false ? m_CardScpH.GetLastCard () : index == -1 ? null : this.m_CardScpH.GetTargetCard (index);
            }
            else
            {
                cards[0] = null;
            }
            if (this.m_CardScpV != null)
            {
                cards[1] = _isMySeat == false ? m_CardScpV.GetLastCard () : index == -1 ? null : this.m_CardScpV.GetTargetCard (index);
            }
            else
            {
                cards[1] = null;
            }
            return cards;
        }

        internal UIGame42Card[] GetTargetCards (int card)
        {
            var cards = new UIGame42Card[2];
            int index = _isMySeat ? _cardDisplayLst.FindIndex (a => a == card) : 0;
            if (this.m_CardScpH != null)
            {
                cards[0] = _isMySeat == false ? m_CardScpH.GetLastCard () : index == -1 ? null : this.m_CardScpH.GetTargetCard (index);
            }
            else
            {
                cards[0] = null;
            }
            if (this.m_CardScpV != null)
            {
                cards[1] = _isMySeat == false ? m_CardScpV.GetLastCard () : index == -1 ? null : this.m_CardScpV.GetTargetCard (index);
            }
            else
            {
                cards[1] = null;
            }
            return cards;
        }

        /// <summary>
        /// Inverts only the info panel of the given orientation and leaves the other layout alone.
        /// InversePanel does the same.
        /// </summary>
        internal void RotateHideBottom (UIWhirlScp.Kind kind)
        {
            if (this.m_UIScpH != null && kind == UIWhirlScp.Kind.Horizontal)
            {
                this.m_UIScpH.Inverse ();
            }
            if (this.m_UIScpV != null && kind == UIWhirlScp.Kind.Vertical)
            {
                this.m_UIScpV.Inverse ();
            }
        }

        internal void InversePanel (UIWhirlScp.Kind kind)
        {
            if (this.m_UIScpH != null && kind == UIWhirlScp.Kind.Horizontal)
            {
                this.m_UIScpH.Inverse ();
            }
            if (this.m_UIScpV != null && kind == UIWhirlScp.Kind.Vertical)
            {
                this.m_UIScpV.Inverse ();
            }
        }

        /// <summary>
        /// For an occupied seat (non-empty playerid) the round data is cleared: not playing, no
        /// cards, empty hole cards, no lack list, action back to wait. The dealer and robot flags
        /// are cleared even for an empty seat, then Refresh repaints. SetInRoom is identical.
        /// </summary>
        internal void Compared()
        {
            if (_data != null && !string.IsNullOrEmpty(_data.playerid))
            {
                _data.isPlaying = false;
                _data.cardCount = 0;
                // Uses an empty array, not null, because the next Refresh reaches ShowKeys and
                // CardList, which read its Length for the local seat.
                _data.holeCards = new int[0];
                // Here notHaveDice becomes null, while ClearInfo uses an empty array. Refresh
                // passes either value unchanged to the lack widgets.
                _data.notHaveDice = null;
                _data.playerAction = enTPBetState.enTPBetState_WAIT;
            }
            _isD = false;
            _isRobot = false;
            Refresh();
        }

        internal void SetInRoom()
        {
            if (_data != null && !string.IsNullOrEmpty(_data.playerid))
            {
                _data.isPlaying = false;
                _data.cardCount = 0;
                _data.holeCards = new int[0];
                _data.notHaveDice = null;
                _data.playerAction = enTPBetState.enTPBetState_WAIT;
            }
            _isD = false;
            _isRobot = false;
            Refresh();
        }

        /// <summary>
        /// Returns each info panel's chips anchor as [horizontal, vertical], the same index order
        /// FlyToChipsPanel uses for its targets. A missing panel leaves null. GetPlayerItemTrans
        /// returns the same pair.
        /// </summary>
        internal Transform[] GetCardTrans()
        {
            var trans = new Transform[2];
            if (this.m_UIScpH != null)
            {
                trans[0] = this.m_UIScpH.GetChipsTrans ();
            }
            else
            {
                trans[0] = null;
            }

            if (this.m_UIScpV != null)
            {
                trans[1] = this.m_UIScpV.GetChipsTrans ();
            }
            else
            {
                trans[1] = null;
            }
            return trans;
        }

        internal Transform[] GetPlayerItemTrans()
        {
            var trans = new Transform[2];
            if (this.m_UIScpH != null)
            {
                trans[0] = this.m_UIScpH.GetChipsTrans ();
            }
            else
            {
                trans[0] = null;
            }

            if (this.m_UIScpV != null)
            {
                trans[1] = this.m_UIScpV.GetChipsTrans ();
            }
            else
            {
                trans[1] = null;
            }
            return trans;
        }

        /// <summary>
        /// Pushes the lack list to both lack widgets and stores the same array reference in the
        /// seat data, so a later Refresh redraws it. SetNotHaveDice is the same.
        /// </summary>
        internal void UpdateNotHaveDice (int[] notHaveDice)
        {
            if (this.m_LackScpH != null)
            {
                this.m_LackScpH.Set (notHaveDice);
            }

            if (this.m_LackScpV != null)
            {
                this.m_LackScpV.Set (notHaveDice);
            }
            _data.notHaveDice = notHaveDice;
        }

        internal void SetNotHaveDice (int[] notHaveDice)
        {
            if (this.m_LackScpH != null)
            {
                this.m_LackScpH.Set (notHaveDice);
            }

            if (this.m_LackScpV != null)
            {
                this.m_LackScpV.Set (notHaveDice);
            }

            _data.notHaveDice = notHaveDice;
        }

        /// <param name="show"> true : 播放 | false : 隐藏 </param>
        internal void PlayTalk (bool show, string text)
        {
            // Both bubbles get the same text and the shared talk clip set from UIGame42ResHelper.
            // ShowTalk makes the same calls.
            if(this.m_TalkScpH != null)
            {
                m_TalkScpH.Set(show, text, UIGame42ResHelper.Instance.TalkClips);
            }

            if(this.m_TalkScpV != null)
            {
                m_TalkScpV.Set(show, text, UIGame42ResHelper.Instance.TalkClips);
            }
        }

        /// <param name="show"> true : 播放 | false : 隐藏 </param>
        internal void ShowTalk (bool show, string text)
        {
            if(this.m_TalkScpH != null)
            {
                m_TalkScpH.Set(show, text, UIGame42ResHelper.Instance.TalkClips);
            }

            if(this.m_TalkScpV != null)
            {
                m_TalkScpV.Set(show, text, UIGame42ResHelper.Instance.TalkClips);
            }
        }

        /// <summary>
        /// Binds the seat to a ChairStatus reference; a null chairStatus is ignored and the
        /// previous binding stays. The robot flag is cleared, but the dealer flag is kept. The head
        /// icon is parsed only when roomMember is given, so a null member keeps the previous icon.
        /// InitPlayer is identical.
        /// </summary>
        internal void SetPlayer (ChairStatus chairStatus, ClientProto.RoomMember roomMember, bool isMy)
        {
            if (chairStatus == null) return;
            this._data = chairStatus;
            this._isMySeat = isMy;
            this._isRobot = false;
            if (roomMember != null)
            {
                // int.TryParse writes 0 to _headIcon on failure, so a non-numeric icon string
                // replaces the old value with 0.
                int.TryParse (roomMember.icon, out _headIcon);
            }
            Refresh();
        }

        internal void InitPlayer(ChairStatus chairStatus, ClientProto.RoomMember roomMember, bool isMy)
        {
            if (chairStatus == null) return;
            this._data = chairStatus;
            this._isMySeat = isMy;
            this._isRobot = false;
            if (roomMember != null)
            {
                int.TryParse (roomMember.icon, out _headIcon);
            }
            Refresh();
        }

        /// <summary>
        /// Overwrites the bound seat data in place from a room member, so _data must already be
        /// set. totalJetton and allPacketJetton both take the member's jetton, the card count is
        /// zeroed, and the seat is treated as not the local player's. A null member is ignored.
        /// SetRoomMember is identical.
        /// </summary>
        internal void SetMember (ClientProto.RoomMember member, bool isPlaying)
        {
            if (member == null) return;
            _data.charId = member.chair;
            _data.bIsSet = member.bReady;
            _data.playerid = member.id;
            _data.playerNickName = member.name;
            _data.totalJetton = member.jetton;
            _data.allPacketJetton = member.jetton;
            _data.cardCount = 0;
            _data.isPlaying = isPlaying;
            this._isMySeat = false;
            this._isD = false;
            this._isRobot = false;
            int.TryParse (member.icon, out _headIcon);
            Refresh();
        }

        internal void SetRoomMember (ClientProto.RoomMember member, bool isPlaying)
        {
            if (member == null) return;
            _data.charId = member.chair;
            _data.bIsSet = member.bReady;
            _data.playerid = member.id;
            _data.playerNickName = member.name;
            _data.totalJetton = member.jetton;
            _data.allPacketJetton = member.jetton;
            _data.cardCount = 0;
            _data.isPlaying = isPlaying;
            this._isMySeat = false;
            this._isD = false;
            this._isRobot = false;
            int.TryParse (member.icon, out _headIcon);
            Refresh();
        }

        /// <summary>
        /// Rebinds to a new ChairStatus and repaints. _isMySeat, _isD, _isRobot and _headIcon keep
        /// their values. SetData is identical.
        /// </summary>
        internal void UpdateData (ChairStatus chairStatus)
        {
            if (chairStatus == null) return;
            this._data = chairStatus;
            Refresh();
        }

        internal void SetData (ChairStatus chairStatus)
        {
            if (chairStatus == null) return;
            this._data = chairStatus;
            Refresh();
        }

        /// <summary> 玩家倒计时 </summary>
        internal void StartCountdown (int remainTime, int totalTime)
        {
            // Kill(true) completes the old tween first, so its OnComplete runs and clears the
            // countdown display, tags and warning sound before the new countdown starts.
            if (this._countdownTw != null)
            {
                this._countdownTw.Kill (true);
                this._countdownTw = null;
            }
            // The hands' tags stay shown while the countdown runs; OnCountdownComplete hides them.
            if (this.m_CardScpH != null)
            {
                this.m_CardScpH.ShowTag ();
            }
            if (this.m_CardScpV != null)
            {
                this.m_CardScpV.ShowTag ();
            }

            float total = Game42TimeHelper.ToSeconds (totalTime);
            float remain = Game42TimeHelper.ToSeconds (remainTime);
            bool isWarned = false;
            // DOTween.To animates remain from its starting value down to 0 over remain seconds
            // with linear easing, so the value written each frame equals the seconds left.
            // Example: remain 8 and total 15 give an 8-second tween whose setter sends 8 down to
            // 0, always with 15, to both panels.
            this._countdownTw = DOTween.To (() => remain, x =>
            {
                remain = x;
                if (this.m_UIScpH != null)
                {
                    this.m_UIScpH.SetCountdown (remain, total);
                }
                if (this.m_UIScpV != null)
                {
                    this.m_UIScpV.SetCountdown (remain, total);
                }
                // isWarned is captured once per countdown, so the warning sound plays at most
                // once: on the first update where the remaining time is 3 seconds or less.
                if (remain <= 3f && !isWarned)
                {
                    isWarned = true;
                    LMMonoSingleton<SoundManager>.GetInstance ().PlaySound (LMMonoSingleton<Game42LocManager>.GetInstance ().GetSound (Game42SoundType.PLAYER_LAST5S));
                }
            }, 0f, remain).OnComplete (OnCountdownComplete).SetEase (Ease.Linear);
        }

        /// <summary> 玩家倒计时 </summary>
        internal void StartTimer (int remainTime, int totalTime)
        {
            // Same body as StartCountdown, including the Kill(true) completion, the tag display,
            // the single warning and OnCountdownComplete.
            if (this._countdownTw != null)
            {
                this._countdownTw.Kill (true);
                this._countdownTw = null;
            }
            if (this.m_CardScpH != null)
            {
                this.m_CardScpH.ShowTag ();
            }
            if (this.m_CardScpV != null)
            {
                this.m_CardScpV.ShowTag ();
            }

            float total = Game42TimeHelper.ToSeconds (totalTime);
            float remain = Game42TimeHelper.ToSeconds (remainTime);
            bool isWarned = false;
            this._countdownTw = DOTween.To (() => remain, x =>
            {
                remain = x;
                if (this.m_UIScpH != null)
                {
                    this.m_UIScpH.SetCountdown (remain, total);
                }
                if (this.m_UIScpV != null)
                {
                    this.m_UIScpV.SetCountdown (remain, total);
                }
                if (remain <= 3f && !isWarned)
                {
                    isWarned = true;
                    LMMonoSingleton<SoundManager>.GetInstance ().PlaySound (LMMonoSingleton<Game42LocManager>.GetInstance ().GetSound (Game42SoundType.PLAYER_LAST5S));
                }
            }, 0f, remain).OnComplete (OnCountdownComplete).SetEase (Ease.Linear);
        }

        internal void SetSeatIndex (int index)
        {
            // Forwards the seat index to both panels. UpdateSeatIndex is the same.
            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.SetSeatIndex (index);
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.SetSeatIndex (index);
            }
        }

        internal void UpdateSeatIndex (int index)
        {
            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.SetSeatIndex (index);
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.SetSeatIndex (index);
            }
        }

        /// <summary> 更新玩家筹码 </summary>
        internal void UpdateJetton(long jetton, bool exceedTenK)
        {
            // Updates the displayed chips and the seat's totalJetton and leaves allPacketJetton as
            // it is. exceedTenK is only forwarded to the panels. UpdateAllPacket writes the same
            // field.
            if (m_UIScpH != null)
            {
                m_UIScpH.SetPlayerJettonChange (jetton, exceedTenK);
            }
            if (m_UIScpV != null)
            {
                m_UIScpV.SetPlayerJettonChange (jetton, exceedTenK);
            }
            _data.totalJetton = jetton;
        }

        /// <param name="allpacket"> 玩家的总携带筹码 </param>
        internal void UpdateAllPacket (long allpacket, bool exceedTenK)
        {
            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.SetPlayerJettonChange (allpacket, exceedTenK);
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.SetPlayerJettonChange (allpacket, exceedTenK);
            }

            _data.totalJetton = allpacket;
        }

        internal void NotifyAllPacket(long allpacket)
        {
            // Stores the amount in totalJetton only and does not update the panels; the next
            // Refresh shows it. SetTotalJetton is the same.
            _data.totalJetton = allpacket;
        }

        internal void SetTotalJetton(long allpacket)
        {
            _data.totalJetton = allpacket;
        }

        internal void NotifyAllInJetton (bool isRobot)
        {
            // Sets the robot flag and shows it through the panels' Auto call, which also gets
            // whether this is the local seat. SetRobot is the same.
            _isRobot = isRobot;
            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.Auto (isRobot, _isMySeat);
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.Auto (isRobot, _isMySeat);
            }
        }

        internal void SetRobot (bool isRobot)
        {
            _isRobot = isRobot;
            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.Auto (isRobot, _isMySeat);
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.Auto (isRobot, _isMySeat);
            }
        }

        internal void SetStandby (bool isStandby)
        {
            // Stores the stand-up request in the seat data, so ResetState keeps showing it on
            // every Refresh, and shows it now. UpdateStandby is the same.
            _data.willStandUp = isStandby;
            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.Standby (isStandby);
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.Standby (isStandby);
            }
        }

        internal void UpdateStandby (bool isStandby)
        {
            _data.willStandUp = isStandby;
            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.Standby (isStandby);
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.Standby (isStandby);
            }
        }

        /// <summary> 清楚玩家信息和状态 </summary>
        internal void ClearInfo()
        {
            // Empties the bound seat data in place, so any code holding the same ChairStatus
            // reference sees the cleared values. No Refresh follows; the panels are closed
            // directly. ResetInfo is identical.
            _data.bIsSet = false;
            _data.playerid = string.Empty;
            _data.playerNickName = string.Empty;
            _data.totalJetton = 0;
            _data.allPacketJetton = 0;
            _data.cardCount = 0;
            _data.isPlaying = false;
            _data.holeCards = new int[0];
            _data.notHaveDice = new int[0];
            _data.playerAction = enTPBetState.enTPBetState_WAIT;
            _data.willLobby = false;
            _data.willStandUp = false;
            // Uses -1 here, while ClearPlayer uses 0.
            this._headIcon = -1;
            // _isMySeat is cleared before SetRobot runs, so the panels' Auto call receives false
            // for both arguments.
            this._isMySeat = false;
            SetRobot (false);
            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.Open (false);
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.Open (false);
            }
        }

        /// <summary> 清楚玩家信息和状态 </summary>
        internal void ResetInfo()
        {
            _data.bIsSet = false;
            _data.playerid = string.Empty;
            _data.playerNickName = string.Empty;
            _data.totalJetton = 0;
            _data.allPacketJetton = 0;
            _data.cardCount = 0;
            _data.isPlaying = false;
            _data.holeCards = new int[0];
            _data.notHaveDice = new int[0];
            _data.playerAction = enTPBetState.enTPBetState_WAIT;
            _data.willLobby = false;
            _data.willStandUp = false;
            this._headIcon = -1;
            this._isMySeat = false;
            SetRobot (false);
            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.Open (false);
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.Open (false);
            }
        }

        internal void ShowKeys()
        {
            // Only the local seat's hand is rebuilt. The display list is first reconciled with
            // holeCards, and CardList keeps a dragged order if the cards are the same. Both hands
            // then get visibility, the card order, the stored count and ShowKeys. RefreshKeys is
            // identical.
            if (!this._isMySeat) return;
            // CardList reads the array's Length, so holeCards has to be non-null here.
            CardList (_data.holeCards);
            if (m_CardScpH != null)
            {
                this.m_CardScpH.ShowMyKeys (_isMySeat, _data.isPlaying);
                this.m_CardScpH.CardList(_cardDisplayLst.ToArray());
                this.m_CardScpH.SetCount (_data.cardCount);
                this.m_CardScpH.ShowKeys ();
            }
            if (m_CardScpV != null)
            {
                this.m_CardScpV.ShowMyKeys(_isMySeat, _data.isPlaying);
                this.m_CardScpV.CardList(_cardDisplayLst.ToArray());
                this.m_CardScpV.SetCount (_data.cardCount);
                this.m_CardScpV.ShowKeys();
            }
        }

        internal void RefreshKeys()
        {
            if (!this._isMySeat) return;
            CardList (_data.holeCards);
            if (m_CardScpH != null)
            {
                this.m_CardScpH.ShowMyKeys (_isMySeat, _data.isPlaying);
                this.m_CardScpH.CardList(_cardDisplayLst.ToArray());
                this.m_CardScpH.SetCount (_data.cardCount);
                this.m_CardScpH.ShowKeys ();
            }
            if (m_CardScpV != null)
            {
                this.m_CardScpV.ShowMyKeys(_isMySeat, _data.isPlaying);
                this.m_CardScpV.CardList(_cardDisplayLst.ToArray());
                this.m_CardScpV.SetCount (_data.cardCount);
                this.m_CardScpV.ShowKeys();
            }
        }

        internal void Initlize ()
        {
            // StartCountdown(0, 0) completes the running countdown, which fires
            // OnCountdownComplete, and starts a new one from ToSeconds(0). The tags it shows are
            // hidden again by HideTag below.
            StartCountdown (0, 0);
            // Puts both panels and hands into a neutral state without touching seat data. Dealer,
            // robot, lobby and stand-up markers are redrawn from the stored flags, Jetton and
            // playing are switched off, chips are hidden, the shown hand is emptied and dragging
            // is re-enabled. ResetState is identical and is the first step of Refresh.
            if (m_UIScpH != null)
            {
                this.m_UIScpH.IsD (_isD);
                this.m_UIScpH.SetTimerColor (Color.white);
                this.m_UIScpH.Auto (_isRobot, _isMySeat);
                this.m_UIScpH.Jetton(false);
                this.m_UIScpH.SetIsPlaying (false);
                this.m_UIScpH.Lobby(_data.willLobby);
                this.m_UIScpH.Standby(_data.willStandUp);
                this.m_UIScpH.HideChips ();
            }
            if (m_UIScpV != null)
            {
                this.m_UIScpV.IsD(_isD);
                this.m_UIScpV.SetTimerColor (Color.white);
                this.m_UIScpV.Auto (_isRobot, _isMySeat);
                this.m_UIScpV.Jetton(false);
                this.m_UIScpV.SetIsPlaying (false);
                this.m_UIScpV.Lobby(_data.willLobby);
                this.m_UIScpV.Standby(_data.willStandUp);
                this.m_UIScpV.HideChips ();
            }
            // The hand scripts get an empty card array, but _cardDisplayLst is kept, so a later
            // ShowKeys can restore the local player's order.
            ClearCardList ();
            NotifyCardDragState (true);
            if (this.m_CardScpH != null)
            {
                this.m_CardScpH.ResetTag ();
                this.m_CardScpH.HideTag ();
            }
            if (this.m_CardScpV != null)
            {
                this.m_CardScpV.ResetTag();
                this.m_CardScpV.HideTag ();
            }
        }

        internal void ResetState ()
        {
            StartCountdown (0, 0);
            if (m_UIScpH != null)
            {
                this.m_UIScpH.IsD (_isD);
                this.m_UIScpH.SetTimerColor (Color.white);
                this.m_UIScpH.Auto (_isRobot, _isMySeat);
                this.m_UIScpH.Jetton(false);
                this.m_UIScpH.SetIsPlaying (false);
                this.m_UIScpH.Lobby(_data.willLobby);
                this.m_UIScpH.Standby(_data.willStandUp);
                this.m_UIScpH.HideChips ();
            }
            if (m_UIScpV != null)
            {
                this.m_UIScpV.IsD(_isD);
                this.m_UIScpV.SetTimerColor (Color.white);
                this.m_UIScpV.Auto (_isRobot, _isMySeat);
                this.m_UIScpV.Jetton(false);
                this.m_UIScpV.SetIsPlaying (false);
                this.m_UIScpV.Lobby(_data.willLobby);
                this.m_UIScpV.Standby(_data.willStandUp);
                this.m_UIScpV.HideChips ();
            }
            ClearCardList ();
            NotifyCardDragState (true);
            if (this.m_CardScpH != null)
            {
                this.m_CardScpH.ResetTag ();
                this.m_CardScpH.HideTag ();
            }
            if (this.m_CardScpV != null)
            {
                this.m_CardScpV.ResetTag();
                this.m_CardScpV.HideTag ();
            }
        }

        /// <summary> 显示牌张 </summary>
        internal void ShowKeys (bool open, int val, int page)
        {
            // Passes a draw request to both hands for the local seat only; other seats are
            // ignored. SetKeyModle is the same. SetMonopoly and SetCmpPlayer call this with
            // (false, -1, -1).
            if (!_isMySeat) return;
            if (this.m_CardScpH != null)
            {
                this.m_CardScpH.DrawCards (open, val, page);
            }
            if (this.m_CardScpV != null)
            {
                this.m_CardScpV.DrawCards (open, val, page);
            }
        }

        internal void SetKeyModle (bool open, int card, int tag)
        {
            if (!_isMySeat) return;
            if (this.m_CardScpH != null)
            {
                this.m_CardScpH.DrawCards (open, card, tag);
            }
            if (this.m_CardScpV != null)
            {
                this.m_CardScpV.DrawCards (open, card, tag);
            }
        }

        internal void ClearPlayer()
        {
            // Replaces the seat data with a fresh ChairStatus instead of editing the old one, so
            // other holders of the old object are unaffected. Both panels are closed, while
            // _isRobot and the hands are left as they are. RemovePlayer is identical.
            this._data = new ChairStatus ();
            this._headIcon = 0;
            this._isMySeat = false;
            this._isD = false;
            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.Open (false);
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.Open (false);
            }
        }

        internal void RemovePlayer()
        {
            this._data = new ChairStatus ();
            this._headIcon = 0;
            this._isMySeat = false;
            this._isD = false;
            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.Open (false);
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.Open (false);
            }
        }

        internal int[] GetCardDisplayLst()
        {
            // Returns a copy of the display list, so callers cannot change the order the hands
            // use. GetCardList is the same.
            return this._cardDisplayLst.ToArray();
        }

        internal int[] GetCardList()
        {
            return this._cardDisplayLst.ToArray();
        }

        internal void ClearCardList()
        {
            // Empties only the cards shown in both hands; _cardDisplayLst and the seat data keep
            // their cards. ClearCards is the same.
            int[] cards = new int[0];
            if (this.m_CardScpH != null)
            {
                this.m_CardScpH.CardList (cards);
            }
            if (this.m_CardScpV != null)
            {
                this.m_CardScpV.CardList (cards);
            }
        }

        internal void ClearCards()
        {
            int[] cards = new int[0];
            if (this.m_CardScpH != null)
            {
                this.m_CardScpH.CardList (cards);
            }
            if (this.m_CardScpV != null)
            {
                this.m_CardScpV.CardList (cards);
            }
        }

        internal void PinchPlayerPanel()
        {
            // PinchPlayerPanel and PlacePlayerPanel both call Pinch on each info panel.
            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.Pinch ();
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.Pinch ();
            }
        }

        internal void PlacePlayerPanel()
        {
            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.Pinch ();
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.Pinch ();
            }
        }

        internal void ShowWinJetton(long jetton)
        {
            // Passes the win amount to both panels without changing the seat's stored chips.
            // SetWinJetton is the same.
            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.ShowWin (jetton);
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.ShowWin (jetton);
            }
        }

        internal void SetWinJetton(long jetton)
        {
            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.ShowWin (jetton);
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.ShowWin (jetton);
            }
        }

        internal void DrawCardsOnFirstRound(int[] cards)
        {
            // For the local seat each hand gets DrawCards(false, -1, -1) and the cards argument is
            // unused. For other seats the cards go to ShowModle. ShowCards is identical.
            if (IsSelf == true)
            {
                if (this.m_CardScpH != null)
                {
                    this.m_CardScpH.DrawCards (false, -1, -1);
                }
                if (this.m_CardScpV != null)
                {
                    this.m_CardScpV.DrawCards (false, -1, -1);
                }
            }
            else
            {
                if (this.m_CardScpH != null)
                {
                    this.m_CardScpH.ShowModle (cards);
                }
                if (this.m_CardScpV != null)
                {
                    this.m_CardScpV.ShowModle (cards);
                }
            }
        }

        /// <summary> 显示卡牌 </summary>
        internal void ShowCards(int[] cards)
        {
            if (IsSelf == true)
            {
                if (this.m_CardScpH != null)
                {
                    this.m_CardScpH.DrawCards (false, -1, -1);
                }
                if (this.m_CardScpV != null)
                {
                    this.m_CardScpV.DrawCards (false, -1, -1);
                }
            }
            else
            {
                if (this.m_CardScpH != null)
                {
                    this.m_CardScpH.ShowModle (cards);
                }
                if (this.m_CardScpV != null)
                {
                    this.m_CardScpV.ShowModle (cards);
                }
            }
        }

        internal void ChangeActionState(UIWhirlScp.Kind kind)
        {
            // Calls Action on the hand of the given orientation only. Any value other than
            // Horizontal goes to the vertical hand. ClearCard is identical.
            if (kind == UIWhirlScp.Kind.Horizontal)
            {
                m_CardScpH.Action();
            }
            else
            {
                m_CardScpV.Action();
            }
        }

        internal void ClearCard(UIWhirlScp.Kind kind)
        {
            if (kind == UIWhirlScp.Kind.Horizontal)
            {
                m_CardScpH.Action();
            }
            else
            {
                m_CardScpV.Action();
            }
        }

        /// <summary> 飞行筹码到玩家面板移动 </summary>
        /// <param name="targets"> 目标位置 </param>
        internal float FlyToChipsPanel(Transform[] targets)
        {
            // A previous flight is killed without completion, so its OnFlyChipsComplete never
            // runs. The new sequence replaces it and registers its own completion.
            if (this._flychipsSeq != null)
            {
                this._flychipsSeq.Kill ();
            }
            // Each chip moves to the target's world position over 2 seconds, starting 0.08 seconds
            // after the chip before it: horizontal chips go to targets[0], vertical ones to
            // targets[1]. Both panels share the same start times, so the sequence lasts 2 + (n −
            // 1) × 0.08 seconds for the larger chip count n, e.g. 2.32 for five chips. The
            // returned 1.6 does not depend on n and is shorter than the sequence.
            this._flychipsSeq = DOTween.Sequence ();
            float duration = 2f;
            float interval = 0.08f;
            Ease ease = Ease.InOutQuint;
            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.ShowFlyChips ();
                Image[] chips = this.m_UIScpH.GetFlyChips ();
                for (int i = 0; i < chips.Length; i++)
                {
                    // Resetting anchoredPosition first means every flight starts from the panel's
                    // anchor, even if an earlier flight left the chip elsewhere.
                    chips[i].rectTransform.anchoredPosition = Vector3.zero;
                    this._flychipsSeq.Insert (i * interval, chips[i].rectTransform.DOMove (targets[0].position, duration).SetEase (ease));
                }
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.ShowFlyChips ();
                Image[] chips = this.m_UIScpV.GetFlyChips ();
                for (int i = 0; i < chips.Length; i++)
                {
                    chips[i].rectTransform.anchoredPosition = Vector3.zero;
                    this._flychipsSeq.Insert (i * interval, chips[i].rectTransform.DOMove (targets[1].position, duration).SetEase (ease));
                }
            }
            // On completion the chips are hidden and the handle is cleared, which WaitFlyChips
            // relies on.
            this._flychipsSeq.OnComplete (OnFlyChipsComplete);
            return duration - 0.4f;
        }

        /// <summary> 飞行筹码到玩家面板移动 </summary>
        /// <param name="targets"> 目标位置 </param>
        internal float FlyChipsToTable(Transform[] targets)
        {
            // Runs the same flight as FlyToChipsPanel, with the same timing, targets and return
            // value.
            if (this._flychipsSeq != null)
            {
                this._flychipsSeq.Kill ();
            }
            this._flychipsSeq = DOTween.Sequence ();
            float duration = 2f;
            float interval = 0.08f;
            Ease ease = Ease.InOutQuint;
            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.ShowFlyChips ();
                Image[] chips = this.m_UIScpH.GetFlyChips ();
                for (int i = 0; i < chips.Length; i++)
                {
                    chips[i].rectTransform.anchoredPosition = Vector3.zero;
                    this._flychipsSeq.Insert (i * interval, chips[i].rectTransform.DOMove (targets[0].position, duration).SetEase (ease));
                }
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.ShowFlyChips ();
                Image[] chips = this.m_UIScpV.GetFlyChips ();
                for (int i = 0; i < chips.Length; i++)
                {
                    chips[i].rectTransform.anchoredPosition = Vector3.zero;
                    this._flychipsSeq.Insert (i * interval, chips[i].rectTransform.DOMove (targets[1].position, duration).SetEase (ease));
                }
            }
            this._flychipsSeq.OnComplete (OnFlyChipsComplete);
            return duration - 0.4f;
        }

        internal void FlyToCards(int index, Transform[] oriTrans)
        {
            // Kills fly-in tweens still running but keeps them in the list; only ResetSys and
            // ResetAll empty it. The card at index then flies into each hand, from oriTrans[0] for
            // horizontal and oriTrans[1] for vertical. FlyCardsToHand is identical.
            _flycardTwLst.ForEach (a => a.Kill ());
            if (this.m_CardScpH != null)
            {
                DrawCard (m_CardScpH, index, oriTrans[0]);
            }
            if (this.m_CardScpV != null)
            {
                DrawCard (m_CardScpV, index, oriTrans[1]);
            }
        }

        internal void FlyCardsToHand(int index, Transform[] oriTrans)
        {
            _flycardTwLst.ForEach (a => a.Kill ());
            if (this.m_CardScpH != null)
            {
                DrawCard (m_CardScpH, index, oriTrans[0]);
            }
            if (this.m_CardScpV != null)
            {
                DrawCard (m_CardScpV, index, oriTrans[1]);
            }
        }

        internal void UpdateLobby(bool lobby)
        {
            // Stores willLobby in the seat data, so ResetState keeps showing it, and updates both
            // panels now. SetLobby is the same.
            _data.willLobby = lobby;
            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.Lobby(lobby);
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.Lobby(lobby);
            }
        }

        internal void SetLobby(bool lobby)
        {
            _data.willLobby = lobby;
            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.Lobby(lobby);
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.Lobby(lobby);
            }
        }

        internal void DrawCards (int[] cardLst)
        {
            // Stores the new hand in the seat data through SetKeyCount, then rebuilds the local
            // seat's hand; for other seats only the data changes. DrawCardsOnSecondRound is
            // identical.
            SetKeyCount (cardLst);
            ShowKeys ();
        }

        internal void DrawCardsOnSecondRound(int[] cardLst)
        {
            SetKeyCount (cardLst);
            ShowKeys ();
        }

        internal void DrawCardFromLstByIndex ( int card )
        {
            // Removes the first occurrence of a card value from the display list and tells both
            // hands to DrawCard the slot it held before removal. holeCards becomes the remaining
            // list in display order, and cardCount is not changed. A value not in the list does
            // nothing. Example: list [4, 9, 2] and card 9 give slot 1 and list [4, 2]. RemoveCard
            // is identical.
            int index = this._cardDisplayLst.FindIndex (a => a == card);
            if (index != -1)
            {
                this._cardDisplayLst.Remove (card);
                _data.holeCards = this._cardDisplayLst.ToArray ();
                if (this.m_CardScpH != null)
                {
                    this.m_CardScpH.DrawCard (index);
                }
                if (this.m_CardScpV != null)
                {
                    this.m_CardScpV.DrawCard (index);
                }
            }
        }

        internal void RemoveCard ( int card )
        {
            int index = this._cardDisplayLst.FindIndex (a => a == card);
            if (index != -1)
            {
                this._cardDisplayLst.Remove (card);
                _data.holeCards = this._cardDisplayLst.ToArray ();
                if (this.m_CardScpH != null)
                {
                    this.m_CardScpH.DrawCard (index);
                }
                if (this.m_CardScpV != null)
                {
                    this.m_CardScpV.DrawCard (index);
                }
            }
        }

        internal void NotifyCardDragState (bool isControllable)
        {
            // Enables or disables dragging in both hands. NotifyCardDragState and
            // SetCardControllable are the same, and ResetState turns dragging on.
            if (this.m_CardScpH != null)
            {
                this.m_CardScpH.IsControllable (isControllable);
            }
            if (this.m_CardScpV != null)
            {
                this.m_CardScpV.IsControllable (isControllable);
            }
        }

        internal void SetCardControllable (bool isControllable)
        {
            if (this.m_CardScpH != null)
            {
                this.m_CardScpH.IsControllable (isControllable);
            }
            if (this.m_CardScpV != null)
            {
                this.m_CardScpV.IsControllable (isControllable);
            }
        }

        internal void UpdateAllIn (bool isD)
        {
            // Stores the dealer flag and shows it on both panels. NotifyHaveACard is identical.
            _isD = isD;
            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.IsD (isD);
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.IsD (isD);
            }
        }

        internal void NotifyHaveACard(bool isD)
        {
            _isD = isD;
            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.IsD(isD);
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.IsD(isD);
            }
        }

        /// <param name="cmpPlayer"> 比牌数据 </param>
        internal void SetMonopoly(CmpPlayer cmpPlayer)
        {
            // Copies identity and chip fields from the compare data into the bound seat data,
            // repaints, then requests a draw with (false, -1, -1) for the local seat. bIsSet,
            // isPlaying and the cards are left unchanged. SetCmpPlayer is identical.
            if (cmpPlayer == null) return;
            _data.charId = cmpPlayer.CharId;
            _data.playerid = cmpPlayer.playerid;
            _data.playerNickName = cmpPlayer.nickName;
            _data.totalJetton = cmpPlayer.finalJetton;
            _data.allPacketJetton = cmpPlayer.allPacketJetton;
            Refresh();
            ShowKeys (false, -1, -1);
        }

        /// <param name="cmpPlayer"> 比牌数据 </param>
        internal void SetCmpPlayer(CmpPlayer cmpPlayer)
        {
            if (cmpPlayer == null) return;
            _data.charId = cmpPlayer.CharId;
            _data.playerid = cmpPlayer.playerid;
            _data.playerNickName = cmpPlayer.nickName;
            _data.totalJetton = cmpPlayer.finalJetton;
            _data.allPacketJetton = cmpPlayer.allPacketJetton;
            Refresh();
            ShowKeys (false, -1, -1);
        }

        internal void NotifyJetton(bool show)
        {
            // Passes the flag to Jetton on both panels. ShowJetton is the same.
            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.Jetton(show);
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.Jetton(show);
            }
        }

        internal void ShowJetton(bool show)
        {
            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.Jetton(show);
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.Jetton(show);
            }
        }

        internal void Refresh()
        {
            // Repaints from _data after ResetState. Each panel opens only when bIsSet is true, and
            // name, chips, head and waiting label are filled in only then. The countdown display
            // is cleared again, the local hand is rebuilt, and both hands and lack widgets are set
            // from the seat data. RefreshAll is identical.
            ResetState ();
            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.Open (_data.bIsSet);
                this.m_UIScpH.IsMySeat (_isMySeat);
                if (_data.bIsSet)
                {
                    this.m_UIScpH.SetName (_data.playerNickName);
                    this.m_UIScpH.SetJetton (_data.totalJetton);
                    // The waiting label appears only on the local seat while it is not playing.
                    this.m_UIScpH.ShowWaiting (!_data.isPlaying && _isMySeat);
                    // Example: a seated player who is not in the current round gets a grey head;
                    // once isPlaying is true the head is drawn in white.
                    Color headColor = _data.isPlaying ? Color.white : Color.gray;
                    Sprite headSprite = HeadIconHelper.GetSprite (_headIcon);
                    this.m_UIScpH.SetHead (headSprite, headColor);
                }
                this.m_UIScpH.SetCountdown (0f, 0f);
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.Open (_data.bIsSet);
                this.m_UIScpV.IsMySeat (_isMySeat);
                if (_data.bIsSet)
                {
                    this.m_UIScpV.SetName (_data.playerNickName);
                    this.m_UIScpV.SetJetton (_data.totalJetton);
                    this.m_UIScpV.ShowWaiting (!_data.isPlaying && _isMySeat);
                    Color headColor = _data.isPlaying ? Color.white : Color.gray;
                    Sprite headSprite = HeadIconHelper.GetSprite (_headIcon);
                    this.m_UIScpV.SetHead (headSprite, headColor);
                }
                this.m_UIScpV.SetCountdown (0f, 0f);
            }
            // Runs after ResetState has emptied the hand scripts, so the local player's cards are
            // put back here. Other seats return at once and only get the slot count below.
            ShowKeys ();
            if (this.m_CardScpH != null)
            {
                this.m_CardScpH.ShowMyKeys (_isMySeat, _data.isPlaying);
                // Every seat's hand count follows cardCount, so other players show that many
                // slots.
                this.m_CardScpH.Count = _data.cardCount;
            }
            if (this.m_CardScpV != null)
            {
                this.m_CardScpV.ShowMyKeys (_isMySeat, _data.isPlaying);
                this.m_CardScpV.Count = _data.cardCount;
            }
            if (this.m_LackScpH != null)
            {
                this.m_LackScpH.Set (_data.notHaveDice);
            }
            if (this.m_LackScpV != null)
            {
                this.m_LackScpV.Set (_data.notHaveDice);
            }
        }

        internal void RefreshAll()
        {
            ResetState ();
            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.Open (_data.bIsSet);
                this.m_UIScpH.IsMySeat (_isMySeat);
                if (_data.bIsSet)
                {
                    this.m_UIScpH.SetName (_data.playerNickName);
                    this.m_UIScpH.SetJetton (_data.totalJetton);
                    this.m_UIScpH.ShowWaiting (!_data.isPlaying && _isMySeat);
                    Color headColor = _data.isPlaying ? Color.white : Color.gray;
                    Sprite headSprite = HeadIconHelper.GetSprite (_headIcon);
                    this.m_UIScpH.SetHead (headSprite, headColor);
                }
                this.m_UIScpH.SetCountdown (0f, 0f);
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.Open (_data.bIsSet);
                this.m_UIScpV.IsMySeat (_isMySeat);
                if (_data.bIsSet)
                {
                    this.m_UIScpV.SetName (_data.playerNickName);
                    this.m_UIScpV.SetJetton (_data.totalJetton);
                    this.m_UIScpV.ShowWaiting (!_data.isPlaying && _isMySeat);
                    Color headColor = _data.isPlaying ? Color.white : Color.gray;
                    Sprite headSprite = HeadIconHelper.GetSprite (_headIcon);
                    this.m_UIScpV.SetHead (headSprite, headColor);
                }
                this.m_UIScpV.SetCountdown (0f, 0f);
            }
            ShowKeys ();
            if (this.m_CardScpH != null)
            {
                this.m_CardScpH.ShowMyKeys (_isMySeat, _data.isPlaying);
                this.m_CardScpH.Count = _data.cardCount;
            }
            if (this.m_CardScpV != null)
            {
                this.m_CardScpV.ShowMyKeys (_isMySeat, _data.isPlaying);
                this.m_CardScpV.Count = _data.cardCount;
            }
            if (this.m_LackScpH != null)
            {
                this.m_LackScpH.Set (_data.notHaveDice);
            }
            if (this.m_LackScpV != null)
            {
                this.m_LackScpV.Set (_data.notHaveDice);
            }
        }
        #endregion

        #region Coroutines
        internal IEnumerator WaitFlyChips()
        {
            // Waits for the running chip flight to complete, or for one frame when no flight
            // handle is held. WaitChipsDone is identical.
            if (this._flychipsSeq != null)
            {
                yield return this._flychipsSeq.WaitForCompletion ();
            }
            else
            {
                yield return null;
            }
        }

        internal IEnumerator WaitChipsDone()
        {
            if (this._flychipsSeq != null)
            {
                yield return this._flychipsSeq.WaitForCompletion ();
            }
            else
            {
                yield return null;
            }
        }

        internal IEnumerator PlayShine(int[] cards)
        {
            // The first yield delays the sweep by one frame before any sprite is set.
            yield return null;
            Sprite[] sprites = UIGame42ResHelper.Instance.ShineSprites;
            // Sweeps the shine sprites across the card slots as a moving window. With L sprites,
            // head starts at 0 and tail at 1 − L. Each step gives every slot i from tail to head
            // (i ≥ 0) sprite head − i, passes tail to HideShine and UpdateShine, advances both by
            // one and waits 0.02 seconds. The loop runs cards.Length + L steps and uses only the
            // length of cards. Example with L = 3: step one sets slot 0 to sprite 0, step two sets
            // slot 0 to 1 and slot 1 to 0. ShineCards is identical.
            int head = 0;
            int tail = -sprites.Length + 1;
            while (tail <= cards.Length)
            {
                for (int i = tail; i <= head; i++)
                {
                    if (i >= 0)
                    {
                        if (this.m_CardScpH != null)
                        {
                            this.m_CardScpH.SetShine (i, sprites[head - i]);
                        }
                        if (this.m_CardScpV != null)
                        {
                            this.m_CardScpV.SetShine (i, sprites[head - i]);
                        }
                    }
                }
                // HideShine and UpdateShine receive tail even while it is negative, during the
                // first L − 1 steps.
                if (this.m_CardScpH != null)
                {
                    this.m_CardScpH.HideShine (tail);
                    this.m_CardScpH.UpdateShine (tail);
                }
                if (this.m_CardScpV != null)
                {
                    this.m_CardScpV.HideShine (tail);
                    this.m_CardScpV.UpdateShine (tail);
                }
                head++;
                tail++;
                yield return new WaitForSeconds (0.02f);
            }
        }

        internal IEnumerator ShineCards(int[] cards)
        {
            yield return null;
            Sprite[] sprites = UIGame42ResHelper.Instance.ShineSprites;
            int head = 0;
            int tail = -sprites.Length + 1;
            while (tail <= cards.Length)
            {
                for (int i = tail; i <= head; i++)
                {
                    if (i >= 0)
                    {
                        if (this.m_CardScpH != null)
                        {
                            this.m_CardScpH.SetShine (i, sprites[head - i]);
                        }
                        if (this.m_CardScpV != null)
                        {
                            this.m_CardScpV.SetShine (i, sprites[head - i]);
                        }
                    }
                }
                if (this.m_CardScpH != null)
                {
                    this.m_CardScpH.HideShine (tail);
                    this.m_CardScpH.UpdateShine (tail);
                }
                if (this.m_CardScpV != null)
                {
                    this.m_CardScpV.HideShine (tail);
                    this.m_CardScpV.UpdateShine (tail);
                }
                head++;
                tail++;
                yield return new WaitForSeconds (0.02f);
            }
        }
        #endregion

        #region Methods.Private
        private void SetLayout(int[] cards)
        {
            // Takes the dragged order from a hand script. Clearing the list first makes CardList
            // see a length mismatch and adopt the new order; otherwise the same set of cards would
            // keep the old order. Both hands then sort. Example: list [5, 3, 9] dragged to [3, 9,
            // 5] becomes [3, 9, 5]. For other seats ShowKeys returns early and the list stays
            // empty.
            _cardDisplayLst.Clear();
            SetKeyCount(cards);
            ShowKeys();

            if (this.m_CardScpH != null)
            {
                this.m_CardScpH.Sort();
            }
            if (this.m_CardScpV != null)
            {
                this.m_CardScpV.Sort();
            }
        }

        private void OnHeadBtnClick ()
        {
            // Opens the profile page with this seat's icon, nickname, both chip amounts and
            // whether it is the local seat. It reads _data directly, so a seat must be bound.
            UIGame42ProfilePage.Open (this._headIcon, this._data.playerNickName, this._data.totalJetton, this._data.allPacketJetton, this._isMySeat);
        }

        private void OnNoSeatBtnClick ()
        {
            // Passes the seat's chair id to the system panel refresh; with no seat data the id is
            // -1.
            UIGame42Root.Instance.RefreshSystemPanel (1, this.CharId);
        }

        private void OnCountdownComplete ()
        {
            // Runs when a countdown ends or is killed with completion by StartCountdown or
            // ResetState. It clears both countdown displays, hides the tags, resets card positions
            // and stops the warning sound.
            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.SetCountdown (0f, 0f);
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.SetCountdown (0f, 0f);
            }
            if (this.m_CardScpH != null)
            {
                this.m_CardScpH.HideTag ();
                this.m_CardScpH.ResetCardPos ();
            }
            if (this.m_CardScpV != null)
            {
                this.m_CardScpV.HideTag ();
                this.m_CardScpV.ResetCardPos ();
            }
            LMMonoSingleton<SoundManager>.GetInstance ().StopSound (LMMonoSingleton<Game42LocManager>.GetInstance ().GetSound (Game42SoundType.PLAYER_LAST5S));
        }

        private void CardList(int[] cards)
        {
            // Keeps the current display order when cards holds the same values. A different
            // length, or any value of cards missing from the list, replaces the list with cards as
            // given. Example: list [5, 3, 9] with cards [3, 5, 9] is kept; with cards [3, 5, 7] it
            // becomes [3, 5, 7].
            if (cards.Length != this._cardDisplayLst.Count)
            {
                this._cardDisplayLst.Clear ();
                this._cardDisplayLst.AddRange (cards);
            }
            else
            {
                for(int i=0; i<cards.Length; i++)
                {
                    if (!this._cardDisplayLst.Contains (cards[i]))
                    {
                        this._cardDisplayLst.Clear ();
                        this._cardDisplayLst.AddRange (cards);
                        break;
                    }
                }
            }
        }

        private void SetKeyCount(int[] cards)
        {
            // Stores the hand array in holeCards and updates the count only for a non-null array;
            // null is still stored as holeCards.
            if (cards != null)
            {
                this._data.cardCount = cards.Length;
            }
            this._data.holeCards = cards;
        }

        private void DrawCard (UIGame42PlayerCard cardScp, int index, Transform oriTrans)
        {
            // Flies one card into a hand: the slot at index for the local seat, otherwise the
            // hand's last card. If no card is returned, nothing happens.
            UIGame42Card card = this._isMySeat == true ? cardScp.GetTargetCard (index) : cardScp.GetLastCard ();
            if (card == null) return;
            // The card is briefly parented to the origin with an identity local transform so it
            // sits exactly there, then moved back under its slot. SetParent keeps world position
            // by default, so the card starts at the origin and tweens home.
            Transform targetTrans = card.transform.parent;
            card.transform.SetParent (oriTrans);
            card.transform.localPosition = Vector3.zero;
            card.transform.localRotation = Quaternion.identity;
            card.transform.localScale = Vector3.one;
            card.transform.SetParent (targetTrans);
            card.gameObject.SetActive (true);
            // Sets the start scale so that local scale times the parent's x scale is 0.6; e.g.
            // parent scale 1.2 gives local 0.5.
            card.transform.localScale = Vector3.one * 0.6f / card.transform.parent.localScale.x;
            // Position, rotation and scale return to the slot's rest values in 0.12 seconds.
            _flycardTwLst.Add (card.transform.DOLocalMove(Vector3.zero, 0.12f));
            _flycardTwLst.Add (card.transform.DORotate(Vector3.zero, 0.12f, RotateMode.Fast));
            // When the scale tween completes, the hand count becomes index + 1 (index 2 gives 3),
            // and InitHideCards and UpdatePos run with that count.
            _flycardTwLst.Add (card.transform.DOScale(Vector3.one, 0.12f).OnComplete(() =>
            {
                this.UpdateCardNum (index + 1);
                cardScp.InitHideCards ();
                cardScp.UpdatePos (index + 1);
            }));
        }

        private void OnFlyChipsComplete ()
        {
            // Hides the flying chips on both panels and clears the handle, so WaitFlyChips stops
            // waiting on it.
            if (this.m_UIScpH != null)
            {
                this.m_UIScpH.HideChips ();
            }
            if (this.m_UIScpV != null)
            {
                this.m_UIScpV.HideChips ();
            }
            this._flychipsSeq = null;
        }
        #endregion
    }
}
