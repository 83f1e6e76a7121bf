/*
 * Drives the on-screen state of one seat: setters switch serialized roots on or off (seated or
 * empty, marker, pass, waiting, robot, pending leave) and write the nickname, chip count, seat
 * number and a floating win or loss amount. DOTween animates four things, each held in its own
 * field: the chip count, the floating amount, the win-tip banner and a pulse on the pass root.
 * Each animation kills its previous run before starting again, and its OnComplete sets the field
 * back to null. StopCountdown and StopAllAnimations complete the chip and win tweens so that their
 * final state is applied. Start wires the buttons, which play a click sound and then raise
 * onHeadBtnClick or onNoSeatBtnClick.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game42
{
    internal class UIGame42PlayerUI : MonoBehaviour
    {
        /// <summary>
        /// Gold used for amounts of zero or more in ShowWin and PlayChipsWin; only its RGB matters
        /// there, because those methods set alpha to 1 and 0 themselves.
        /// </summary>
        private Color _winTextWinCol = new Color(1f, 0.75686276f, 0.3529412f, 1f); // 255, 193, 90
        /// <summary>
        /// Grey used for negative amounts, with alpha handled the same way as the win colour.
        /// </summary>
        private Color _winTextLoseCol = new Color(0.72156864f, 0.72156864f, 0.72156864f, 1f); // 184, 184, 184

        /// <summary>
        /// Each of these roots is switched by its own pair of setters; every setter checks for
        /// null, so an unassigned root is skipped without error.
        /// </summary>
        [Header("Display Root"), SerializeField]
        private GameObject m_SitdownRoot;
        [SerializeField]
        private GameObject m_NoSitdownRoot;
        [SerializeField]
        private GameObject m_DRoot;
        [SerializeField]
        private GameObject m_PassRoot;
        [SerializeField]
        private GameObject m_WinTipRoot;
        [SerializeField]
        private GameObject m_WillLobbyRoot;
        [SerializeField]
        private GameObject m_WillStandupRoot;

        /// <summary>
        /// Only IsMySeat and ApplyMySeatLayout move this rect, giving it a different height for the
        /// viewer's own seat.
        /// </summary>
        [Header("My Seat Only Root"), SerializeField]
        private RectTransform m_ChipsRootRtf;

        [Header("Display info"), SerializeField]
        private Text m_NicknameTxt;
        [SerializeField]
        private Text m_ChipsTxt;
        [SerializeField]
        private Text m_ChipsWinTxt;
        [SerializeField]
        private Text m_SeatNumTxt;
        [SerializeField]
        private Image m_HeadImg;

        [Header("Seat Button"), SerializeField]
        private Button m_HeadBtn;
        [SerializeField]
        private Button m_NoSeatBtn;

        /// <summary>
        /// Filled by SetCountdown and UpdateCountdown: the image's fillAmount shows the remaining
        /// share and m_CountdownTxt shows whole seconds.
        /// </summary>
        [Header("Countdown"), SerializeField]
        private GameObject m_CountdownRootGo;
        [SerializeField]
        private Image m_CountdownImg;
        [SerializeField]
        private UIGame42ImageText m_CountdownTxt;

        /// <summary>
        /// The watch root can show on any seat; the player root and the cancel button are switched
        /// on only for the viewer's own seat (see Auto).
        /// </summary>
        [Header("Robot"), SerializeField]
        private GameObject m_RobotRootForWatch;
        [SerializeField]
        private GameObject m_RobotRootForPlayer;
        [SerializeField]
        private Button m_RobortCancelBtn;

        [Header("Wait"), SerializeField]
        private GameObject m_WaitRoot;

        /// <summary>
        /// Every loop over this array reads each element without a null check, so the array must be
        /// assigned and have no empty slots; ShowFlyChips also needs a UISpriteAnimation on every
        /// element.
        /// </summary>
        [Header("FlyChips"), SerializeField]
        private Image[] m_FlyChips;

        [Header("Effect"), SerializeField]
        private ParticleSystem m_HeadExplosion;

        /// <summary>
        /// Tween running on m_ChipsTxt; it is non-null only while a chip change is animating,
        /// because its OnComplete clears it.
        /// </summary>
        private Tweener _chipsTxtJumpTw;
        /// <summary>
        /// Pulse on m_PassRoot. A plain Kill skips its OnComplete, so after StopCountdown this
        /// field can still hold a killed tween.
        /// </summary>
        private Tweener _passTw;
        /// <summary>
        /// Sequence for the floating win or loss amount; OnChipsWinSeqComplete clears it.
        /// </summary>
        private Sequence _chipsWinTxtTwSeq;
        /// <summary>
        /// Sequence for the win-tip banner; its OnComplete snaps the banner to its final layout and
        /// clears this field.
        /// </summary>
        private Sequence _winTipsTwSeq;

        /// <summary>
        /// Read at click time, so assigning these before or after Start makes no difference; while
        /// null, a click only plays the sound.
        /// </summary>
        internal System.Action onHeadBtnClick;
        internal System.Action onNoSeatBtnClick;


        /// <summary>
        /// Completion callback for the floating-amount sequence. Emptying the text hides the amount
        /// without deactivating the object that Start turned on. It also runs when a Stop method
        /// completes the sequence early.
        /// </summary>
        private void OnChipsWinSeqComplete()
        {
            m_ChipsWinTxt.text = string.Empty;
            _chipsWinTxtTwSeq = null;
        }

        /// <summary>
        /// Only deactivates the fly chips; sprite animations started by ShowFlyChips are not
        /// touched here. ClearFlyChips does the same.
        /// </summary>
        internal void HideChips()
        {
            for (int i = 0; i < m_FlyChips.Length; ++i)
            {
                m_FlyChips[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// A value of zero or less in either argument hides the root and returns; checking lim also
        /// stops the division below from running with a zero divisor. For example, curCD 4 and lim
        /// 10 give a fill of 0.4 and the number 4.
        /// </summary>
        internal void SetCountdown(float curCD, float lim)
        {
            if (curCD <= 0 || lim <= 0)
            {
                if (m_CountdownRootGo != null)
                {
                    m_CountdownRootGo.SetActive(false);
                }
                return;
            }

            // Clamp so the fill never exceeds 1; e.g. curCD 12, lim 10 shows a full ring and the
            // number 10.
            curCD = curCD > lim ? lim : curCD;

            if (m_CountdownRootGo != null)
            {
                m_CountdownRootGo.SetActive(true);
            }

            float fillAmount = curCD / lim;
            if (m_CountdownImg != null)
            {
                m_CountdownImg.fillAmount = fillAmount;
            }

            // Round up for display so the last partial second still reads 1; e.g. curCD 0.3 shows
            // 1, 2.7 shows 3 and 3 shows 3.
            int showNum = (int)System.Math.Ceiling(curCD);
            if (m_CountdownTxt != null)
            {
                m_CountdownTxt.grd(showNum);
            }
        }

        /// <summary>
        /// Sets the sprite and tint together; ChangeHead does the same, and SetTimerColor or
        /// ChangeHeadColor change only the tint.
        /// </summary>
        internal void SetHead(Sprite sp, Color col)
        {
            if (m_HeadImg != null)
            {
                m_HeadImg.sprite = sp;
                m_HeadImg.color = col;
            }
        }

        /// <summary>
        /// The click sound plays before the callback, so it is heard even when no handler is
        /// subscribed.
        /// </summary>
        private void HandleHeadBtnClick()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlaySound(LMMonoSingleton<Game42LocManager>.GetInstance().GetSound(Game42SoundType.CLICK));
            if (onHeadBtnClick != null)
            {
                onHeadBtnClick.Invoke();
            }
        }

        internal Image[] GetFlyChips()
        {
            return m_FlyChips;
        }

        private void HandleNoSeatBtnClick()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlaySound(LMMonoSingleton<Game42LocManager>.GetInstance().GetSound(Game42SoundType.CLICK));
            if (onNoSeatBtnClick != null)
            {
                onNoSeatBtnClick.Invoke();
            }
        }

        /// <summary>
        /// Same call as ShowNickname; the text and 24 are passed straight to oi.hel.
        /// </summary>
        internal void SetName(string txt)
        {
            if (m_NicknameTxt != null)
            {
                oi.hel(m_NicknameTxt, txt, 24);
            }
        }

        internal void Standby(bool isShow)
        {
            if (m_WillStandupRoot != null)
            {
                m_WillStandupRoot.SetActive(isShow);
            }
        }

        /// <summary>
        /// Same arguments as ShowChips and the completion write of both chip tweens, so a static
        /// value and a finished animation end up formatted alike.
        /// </summary>
        internal void SetJetton(long chips)
        {
            if (m_ChipsTxt != null)
            {
                oi.hek(m_ChipsTxt, chips, true, 22);
            }
        }

        /// <summary>
        /// The start value is read back from the text on screen, not from a stored number, so any
        /// earlier write to m_ChipsTxt becomes the starting point of the animation.
        /// </summary>
        internal void SetPlayerJettonChange(long newChips, bool isAni)
        {
            if (m_ChipsTxt != null)
            {
                // A plain Kill skips the old tween's OnComplete, so its final formatted write does
                // not run and the new tween starts from whatever digits are showing.
                if (_chipsTxtJumpTw != null)
                {
                    _chipsTxtJumpTw.Kill();
                }
                long oldChips = 0;
                // Commas are removed before parsing, so "1,250" reads as 1250. Text that still
                // fails to parse leaves oldChips at 0, and the animation then starts from zero.
                long.TryParse(m_ChipsTxt.text.Replace(",", string.Empty), out oldChips);
                // The final formatted write on completion replaces the tweened digits with the
                // same formatting SetJetton uses.
                _chipsTxtJumpTw = oi.hen(m_ChipsTxt, oldChips, newChips, true).OnComplete(() =>
                {
                    _chipsTxtJumpTw = null;
                    oi.hek(m_ChipsTxt, newChips, true, 22);
                });
            }
        }

        /// <summary>
        /// The scale is reset before toggling, so a pulse that was cut off cannot leave the marker
        /// stuck part-way, for example at 1.1.
        /// </summary>
        internal void SetIsPlaying(bool isShow)
        {
            if (m_PassRoot != null)
            {
                m_PassRoot.transform.localScale = Vector3.one;
                m_PassRoot.SetActive(isShow);
                if (isShow)
                {
                    if (_passTw != null)
                    {
                        _passTw.Kill();
                    }
                    // Two yoyo loops of 0.2 s grow the marker to 1.2 and bring it back to 1, one
                    // 0.4 s pulse. Hiding the marker does not stop this tween.
                    _passTw = m_PassRoot.transform.DOScale(1.2f, 0.2f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
                    {
                        _passTw = null;
                    });
                }
            }
        }

        /// <summary>
        /// Leaves the countdown root as it is. Kill(true) completes each chip and win tween first,
        /// so its OnComplete runs: the final chip count is written, the floating text is emptied,
        /// the banner is snapped into place, and each field goes back to null.
        /// </summary>
        internal void StopCountdown()
        {
            if (_chipsTxtJumpTw != null)
            {
                _chipsTxtJumpTw.Kill(true);
            }
            if (_chipsWinTxtTwSeq != null)
            {
                _chipsWinTxtTwSeq.Kill(true);
            }
            if (_winTipsTwSeq != null)
            {
                _winTipsTwSeq.Kill(true);
            }
            if (_passTw != null)
            {
                // The pulse is killed without completing, so the scale may stay above 1 until the
                // next SetIsPlaying or SetPass resets it.
                _passTw.Kill();
            }

            for (int i = 0; i < m_FlyChips.Length; ++i)
            {
                m_FlyChips[i].gameObject.SetActive(false);
            }

            // Stopping and then deactivating matches what Inverse and StopHeadExplosion do.
            if (m_HeadExplosion != null)
            {
                m_HeadExplosion.Stop();
                m_HeadExplosion.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Same behaviour as SetPlayerJettonChange: the tween restarts from the parsed on-screen value and
        /// isAni is ignored.
        /// </summary>
        internal void AnimateChips(long newChips, bool isAni)
        {
            // Same steps as SetPlayerJettonChange, including reading the start value back from the
            // text with commas removed.
            if (m_ChipsTxt != null)
            {
                if (_chipsTxtJumpTw != null)
                {
                    _chipsTxtJumpTw.Kill();
                }
                long oldChips = 0;
                long.TryParse(m_ChipsTxt.text.Replace(",", string.Empty), out oldChips);
                _chipsTxtJumpTw = oi.hen(m_ChipsTxt, oldChips, newChips, true).OnComplete(() =>
                {
                    _chipsTxtJumpTw = null;
                    oi.hek(m_ChipsTxt, newChips, true, 22);
                });
            }
        }

        /// <summary>
        /// Changes only the tint of the head image, the same as ChangeHeadColor; the sprite is left
        /// alone.
        /// </summary>
        internal void SetTimerColor(Color col)
        {
            if (m_HeadImg != null)
            {
                m_HeadImg.color = col;
            }
        }

        /// <summary>
        /// Same rules as SetCountdown: non-positive input hides the root, curCD is clamped to lim,
        /// and the shown number is the seconds rounded up.
        /// </summary>
        internal void UpdateCountdown(float curCD, float lim)
        {
            if (curCD <= 0 || lim <= 0)
            {
                if (m_CountdownRootGo != null)
                {
                    m_CountdownRootGo.SetActive(false);
                }
                return;
            }

            // Clamping here keeps the fill at 1 or below when curCD is larger than lim.
            curCD = curCD > lim ? lim : curCD;

            if (m_CountdownRootGo != null)
            {
                m_CountdownRootGo.SetActive(true);
            }

            float fillAmount = curCD / lim;
            if (m_CountdownImg != null)
            {
                m_CountdownImg.fillAmount = fillAmount;
            }

            int showNum = (int)System.Math.Ceiling(curCD);
            if (m_CountdownTxt != null)
            {
                m_CountdownTxt.grd(showNum);
            }
        }

        /// <summary>
        /// Identical to StopCountdown: completes the chip and win tweens, kills the pass pulse,
        /// hides fly chips and stops the explosion.
        /// </summary>
        internal void StopAllAnimations()
        {
            if (_chipsTxtJumpTw != null)
            {
                _chipsTxtJumpTw.Kill(true);
            }
            if (_chipsWinTxtTwSeq != null)
            {
                _chipsWinTxtTwSeq.Kill(true);
            }
            if (_winTipsTwSeq != null)
            {
                _winTipsTwSeq.Kill(true);
            }
            if (_passTw != null)
            {
                _passTw.Kill();
            }

            for (int i = 0; i < m_FlyChips.Length; ++i)
            {
                m_FlyChips[i].gameObject.SetActive(false);
            }

            if (m_HeadExplosion != null)
            {
                m_HeadExplosion.Stop();
                m_HeadExplosion.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Same as SetHead: sprite and tint are set together only when the head image is assigned.
        /// </summary>
        internal void ChangeHead(Sprite sp, Color col)
        {
            if (m_HeadImg != null)
            {
                m_HeadImg.sprite = sp;
                m_HeadImg.color = col;
            }
        }

        /// <summary>
        /// Same as SetDRoot.
        /// </summary>
        internal void IsD(bool isShow)
        {
            if (m_DRoot != null)
            {
                m_DRoot.SetActive(isShow);
            }
        }

        /// <summary>
        /// Returns the component's own array, the same one GetFlyChips returns, so changes a caller
        /// makes to its elements affect this seat's fly chips.
        /// </summary>
        internal Image[] GetFlyChipImages()
        {
            return m_FlyChips;
        }

        internal void ChangeHeadColor(Color col)
        {
            if (m_HeadImg != null)
            {
                m_HeadImg.color = col;
            }
        }

        /// <summary>
        /// Same as SetWillLobby.
        /// </summary>
        internal void Lobby(bool isShow)
        {
            if (m_WillLobbyRoot != null)
            {
                m_WillLobbyRoot.SetActive(isShow);
            }
        }

        /// <summary>
        /// Same as SetWait; both switch m_WaitRoot.
        /// </summary>
        internal void ShowWaiting(bool isShow)
        {
            if (m_WaitRoot != null)
            {
                m_WaitRoot.SetActive(isShow);
            }
        }

        internal void SetWait(bool isShow)
        {
            if (m_WaitRoot != null)
            {
                m_WaitRoot.SetActive(isShow);
            }
        }

        /// <summary>
        /// For the own seat the nickname is hidden and the chips root moves from y -92 up to y -69
        /// (23 units higher), with x fixed at 6; for other seats it returns to -92.
        /// </summary>
        internal void IsMySeat(bool isMySeat)
        {
            if (m_NicknameTxt != null)
            {
                m_NicknameTxt.gameObject.SetActive(!isMySeat);
            }
            if (m_ChipsRootRtf != null)
            {
                m_ChipsRootRtf.anchoredPosition = new Vector2(6, isMySeat ? -69 : -92);
            }
        }

        /// <summary>
        /// Each chip is activated before its UISpriteAnimation is called; GetComponent is not
        /// null-checked, so every element needs that component. StartFlyChips is identical.
        /// </summary>
        internal void ShowFlyChips()
        {
            for (int i = 0; i < m_FlyChips.Length; ++i)
            {
                m_FlyChips[i].gameObject.SetActive(true);
                m_FlyChips[i].GetComponent<UISpriteAnimation>().cds(true);
            }
        }

        internal void StartFlyChips()
        {
            for (int i = 0; i < m_FlyChips.Length; ++i)
            {
                m_FlyChips[i].gameObject.SetActive(true);
                m_FlyChips[i].GetComponent<UISpriteAnimation>().cds(true);
            }
        }

        /// <summary>
        /// Shows the win-tip banner. Passing false only deactivates the root, and a running
        /// sequence is not stopped. The root needs an Image and at least two RectTransform
        /// children, used as the left and right pieces.
        /// </summary>
        internal void Jetton(bool isShow)
        {
            if (m_WinTipRoot != null)
            {
                m_WinTipRoot.SetActive(isShow);
                if (isShow)
                {
                    if (_winTipsTwSeq != null)
                    {
                        // Killed without completing; the layout below is set from scratch anyway,
                        // so the skipped OnComplete does not matter.
                        _winTipsTwSeq.Kill();
                    }

                    // Both colour copies are taken from the current colour before alpha is set to
                    // 0, so showBgCol keeps the original RGB at full alpha.
                    Image bg = m_WinTipRoot.GetComponent<Image>();
                    Color showBgCol = bg.color;
                    showBgCol.a = 1;
                    Color hideBgCol = bg.color;
                    hideBgCol.a = 0;
                    bg.color = hideBgCol;
                    bg.rectTransform.anchoredPosition = new Vector2(0, -66f);

                    RectTransform leftTf = m_WinTipRoot.transform.GetChild(0).transform as RectTransform;
                    RectTransform rightTf = m_WinTipRoot.transform.GetChild(1).transform as RectTransform;
                    leftTf.gameObject.SetActive(true);
                    rightTf.gameObject.SetActive(true);
                    leftTf.anchoredPosition = new Vector2(-170f, 30f);
                    rightTf.anchoredPosition = new Vector2(170f, -33f);

                    // Timeline: the background fades in over 0-0.3 s and rises from y -66 to 0
                    // over 0-1.5 s; from 0.4 s to 1.6 s the left piece moves from x -170 to 170
                    // and the right piece from 170 to -170. AppendInterval then adds 0.5 s after
                    // the end at 1.6 s, for 2.1 s in total.
                    _winTipsTwSeq = DOTween.Sequence();
                    _winTipsTwSeq.Append(bg.DOColor(showBgCol, 0.3f))
                                 .Insert(0f, bg.rectTransform.DOAnchorPosY(0, 1.5f))
                                 .Insert(0.4f, leftTf.DOAnchorPosX(170f, 1.2f))
                                 .Insert(0.4f, rightTf.DOAnchorPosX(-170f, 1.2f))
                                 .AppendInterval(0.5f)
                                 .OnComplete(() =>
                                 {
                                     // On completion, whether natural or forced by Kill(true), the
                                     // banner is set to its final position and colour and both
                                     // pieces are hidden.
                                     bg.rectTransform.anchoredPosition = Vector2.zero;
                                     bg.color = showBgCol;
                                     leftTf.gameObject.SetActive(false);
                                     rightTf.gameObject.SetActive(false);
                                     _winTipsTwSeq = null;
                                 });
                }
            }
        }

        internal void SetWillStandup(bool isShow)
        {
            if (m_WillStandupRoot != null)
            {
                m_WillStandupRoot.SetActive(isShow);
            }
        }

        /// <summary>
        /// Returns this component's own transform, not m_ChipsRootRtf; GetRootTransform returns the
        /// same.
        /// </summary>
        internal Transform GetChipsTrans()
        {
            return transform;
        }

        /// <summary>
        /// Zero or more gets a "+" prefix and the gold colour, so 0 shows "+" plus mv.bdq(0). A
        /// negative amount gets no added prefix and the grey colour. Timeline: fade in 0.25 s, rise
        /// from y -44 to 44 over 1.5 s, hold 0.5 s, fade out 0.25 s, 2.5 s in all.
        /// </summary>
        internal void ShowWin(long chips)
        {
            if (_chipsWinTxtTwSeq != null)
            {
                // A plain Kill skips OnChipsWinSeqComplete, so the old text stays until it is
                // overwritten below; if m_ChipsWinTxt is unassigned, nothing replaces it.
                _chipsWinTxtTwSeq.Kill();
            }
            if (m_ChipsWinTxt != null)
            {
                string showTxt = (chips >= 0 ? "+" : string.Empty) + mv.bdq(chips);
                Color theCol = chips >= 0 ? _winTextWinCol : _winTextLoseCol;
                Color firstCol = theCol;
                firstCol.a = 1;
                Color secondCol = theCol;
                secondCol.a = 0;
                oi.hel(m_ChipsWinTxt, showTxt, 32);
                m_ChipsWinTxt.rectTransform.anchoredPosition = new Vector2(0, -44f);
                // Starting fully transparent makes the first step a fade-in rather than a jump.
                m_ChipsWinTxt.color = secondCol;

                _chipsWinTxtTwSeq = DOTween.Sequence();
                _chipsWinTxtTwSeq.Append(m_ChipsWinTxt.DOColor(firstCol, 0.25f))
                                 .Append(m_ChipsWinTxt.rectTransform.DOAnchorPosY(44f, 1.5f))
                                 .AppendInterval(0.5f)
                                 .Append(m_ChipsWinTxt.DOColor(secondCol, 0.25f))
                                 .OnComplete(OnChipsWinSeqComplete);
            }
        }

        /// <summary>
        /// Same as ShowWin: same sign, colours and 2.5 s float.
        /// </summary>
        internal void PlayChipsWin(long chips)
        {
            if (_chipsWinTxtTwSeq != null)
            {
                _chipsWinTxtTwSeq.Kill();
            }
            if (m_ChipsWinTxt != null)
            {
                string showTxt = (chips >= 0 ? "+" : string.Empty) + mv.bdq(chips);
                Color theCol = chips >= 0 ? _winTextWinCol : _winTextLoseCol;
                Color firstCol = theCol;
                firstCol.a = 1;
                Color secondCol = theCol;
                secondCol.a = 0;
                oi.hel(m_ChipsWinTxt, showTxt, 32);
                m_ChipsWinTxt.rectTransform.anchoredPosition = new Vector2(0, -44f);
                m_ChipsWinTxt.color = secondCol;

                _chipsWinTxtTwSeq = DOTween.Sequence();
                _chipsWinTxtTwSeq.Append(m_ChipsWinTxt.DOColor(firstCol, 0.25f))
                                 .Append(m_ChipsWinTxt.rectTransform.DOAnchorPosY(44f, 1.5f))
                                 .AppendInterval(0.5f)
                                 .Append(m_ChipsWinTxt.DOColor(secondCol, 0.25f))
                                 .OnComplete(OnChipsWinSeqComplete);
            }
        }

        /// <summary>
        /// Same as Jetton, with the same child-layout requirement and the same roughly 2.1 s
        /// timeline.
        /// </summary>
        internal void SetWinTip(bool isShow)
        {
            if (m_WinTipRoot != null)
            {
                m_WinTipRoot.SetActive(isShow);
                if (isShow)
                {
                    if (_winTipsTwSeq != null)
                    {
                        _winTipsTwSeq.Kill();
                    }
                    Image bg = m_WinTipRoot.GetComponent<Image>();
                    Color showBgCol = bg.color;
                    showBgCol.a = 1;
                    Color hideBgCol = bg.color;
                    hideBgCol.a = 0;
                    bg.color = hideBgCol;
                    bg.rectTransform.anchoredPosition = new Vector2(0, -66f);
                    RectTransform leftTf = m_WinTipRoot.transform.GetChild(0).transform as RectTransform;
                    RectTransform rightTf = m_WinTipRoot.transform.GetChild(1).transform as RectTransform;
                    leftTf.gameObject.SetActive(true);
                    rightTf.gameObject.SetActive(true);
                    leftTf.anchoredPosition = new Vector2(-170f, 30f);
                    rightTf.anchoredPosition = new Vector2(170f, -33f);

                    _winTipsTwSeq = DOTween.Sequence();
                    _winTipsTwSeq.Append(bg.DOColor(showBgCol, 0.3f))
                                 .Insert(0f, bg.rectTransform.DOAnchorPosY(0, 1.5f))
                                 .Insert(0.4f, leftTf.DOAnchorPosX(170f, 1.2f))
                                 .Insert(0.4f, rightTf.DOAnchorPosX(-170f, 1.2f))
                                 .AppendInterval(0.5f)
                                 .OnComplete(() =>
                                 {
                                     bg.rectTransform.anchoredPosition = Vector2.zero;
                                     bg.color = showBgCol;
                                     leftTf.gameObject.SetActive(false);
                                     rightTf.gameObject.SetActive(false);
                                     _winTipsTwSeq = null;
                                 });
                }
            }
        }

        /// <summary>
        /// Same call as SetName.
        /// </summary>
        internal void ShowNickname(string txt)
        {
            if (m_NicknameTxt != null)
            {
                oi.hel(m_NicknameTxt, txt, 24);
            }
        }

        /// <summary>
        /// realIndex counts from zero, so seat index 0 shows as 1; SetSeatIndex and ShowSeatNum do
        /// the same.
        /// </summary>
        internal void SetSeatIndex(int realIndex)
        {
            if (m_SeatNumTxt != null)
            {
                oi.hek(m_SeatNumTxt, realIndex + 1, false, 30);
            }
        }

        /// <summary>
        /// When both roots are assigned, exactly one of the seated and empty roots is active;
        /// SetSitdown is the same.
        /// </summary>
        internal void Open(bool isShow)
        {
            if (m_SitdownRoot != null)
            {
                m_SitdownRoot.gameObject.SetActive(isShow);
            }
            if (m_NoSitdownRoot != null)
            {
                m_NoSitdownRoot.gameObject.SetActive(!isShow);
            }
        }

        /// <summary>
        /// The object is activated before Play so the effect starts on an active object;
        /// StartHeadExplosion does the same.
        /// </summary>
        internal void Pinch()
        {
            if (m_HeadExplosion != null)
            {
                m_HeadExplosion.gameObject.SetActive(true);
                m_HeadExplosion.Play();
            }
        }

        /// <summary>
        /// Same as HideChips.
        /// </summary>
        internal void ClearFlyChips()
        {
            for (int i = 0; i < m_FlyChips.Length; ++i)
            {
                m_FlyChips[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The button is disabled before the request so repeated taps do not send it again;
        /// Auto or SetRobot for the own seat turns it back on.
        /// </summary>
        private void HandleRobotCancelBtnClick()
        {
            if (m_RobortCancelBtn != null)
            {
                m_RobortCancelBtn.enabled = false;
            }
            // This call is made even when the cancel button is unassigned.
            UIGame42Root.Instance.hal();
        }

        /// <summary>
        /// Start runs once per component, so each listener is added a single time.
        /// </summary>
        void Start()
        {
            if (m_HeadBtn != null)
            {
                m_HeadBtn.onClick.AddListener(HandleHeadBtnClick);
            }

            if (m_NoSeatBtn != null)
            {
                m_NoSeatBtn.onClick.AddListener(HandleNoSeatBtnClick);
            }

            if (m_RobortCancelBtn != null)
            {
                m_RobortCancelBtn.onClick.AddListener(HandleRobotCancelBtnClick);
            }

            // The win text object is turned on once, with empty text; from then on ShowWin and
            // OnChipsWinSeqComplete only change its text and colour.
            if (m_ChipsWinTxt != null)
            {
                m_ChipsWinTxt.gameObject.SetActive(true);
                m_ChipsWinTxt.text = string.Empty;
            }
        }

        /// <summary>
        /// Same as SetJetton.
        /// </summary>
        internal void ShowChips(long chips)
        {
            if (m_ChipsTxt != null)
            {
                oi.hek(m_ChipsTxt, chips, true, 22);
            }
        }

        /// <summary>
        /// Stops and hides the head explosion, the same as StopHeadExplosion.
        /// </summary>
        internal void Inverse()
        {
            if (m_HeadExplosion != null)
            {
                m_HeadExplosion.Stop();
                m_HeadExplosion.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Same as SetSeatIndex.
        /// </summary>
        internal void ShowSeatNum(int realIndex)
        {
            if (m_SeatNumTxt != null)
            {
                oi.hek(m_SeatNumTxt, realIndex + 1, false, 30);
            }
        }

        /// <summary>
        /// Same as SetIsPlaying: the scale is reset, the marker is toggled, and showing it restarts the
        /// single 0.4 s pulse.
        /// </summary>
        internal void SetPass(bool isShow)
        {
            if (m_PassRoot != null)
            {
                m_PassRoot.transform.localScale = Vector3.one;
                m_PassRoot.SetActive(isShow);
                if (isShow)
                {
                    if (_passTw != null)
                    {
                        _passTw.Kill();
                    }
                    _passTw = m_PassRoot.transform.DOScale(1.2f, 0.2f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
                    {
                        _passTw = null;
                    });
                }
            }
        }

        /// <summary>
        /// Same as IsD.
        /// </summary>
        internal void SetDRoot(bool isShow)
        {
            if (m_DRoot != null)
            {
                m_DRoot.SetActive(isShow);
            }
        }

        /// <summary>
        /// For the own seat both robot roots follow isShow and the cancel button is re-enabled,
        /// even when isShow is false. This undoes the disable done by HandleRobotCancelBtnClick.
        /// Other seats show only the watch root, and their player root and button are always off.
        /// Turning off the Button component stops clicks but leaves the button drawn.
        /// </summary>
        internal void Auto(bool isShow, bool isMySeat)
        {
            if (isMySeat)
            {
                if (m_RobotRootForWatch != null)
                {
                    m_RobotRootForWatch.SetActive(isShow);
                }
                if (m_RobotRootForPlayer != null)
                {
                    m_RobotRootForPlayer.SetActive(isShow);
                }
                if (m_RobortCancelBtn != null)
                {
                    m_RobortCancelBtn.enabled = true;
                }
            }
            else
            {
                if (m_RobotRootForWatch != null)
                {
                    m_RobotRootForWatch.SetActive(isShow);
                }
                if (m_RobotRootForPlayer != null)
                {
                    m_RobotRootForPlayer.SetActive(false);
                }
                if (m_RobortCancelBtn != null)
                {
                    m_RobortCancelBtn.enabled = false;
                }
            }
        }

        /// <summary>
        /// Same as Pinch.
        /// </summary>
        internal void StartHeadExplosion()
        {
            if (m_HeadExplosion != null)
            {
                m_HeadExplosion.gameObject.SetActive(true);
                m_HeadExplosion.Play();
            }
        }

        /// <summary>
        /// Same as Open.
        /// </summary>
        internal void SetSitdown(bool isShow)
        {
            if (m_SitdownRoot != null)
            {
                m_SitdownRoot.gameObject.SetActive(isShow);
            }
            if (m_NoSitdownRoot != null)
            {
                m_NoSitdownRoot.gameObject.SetActive(!isShow);
            }
        }

        /// <summary>
        /// Same as Auto.
        /// </summary>
        internal void SetRobot(bool isShow, bool isMySeat)
        {
            if (isMySeat)
            {
                if (m_RobotRootForWatch != null)
                {
                    m_RobotRootForWatch.SetActive(isShow);
                }
                if (m_RobotRootForPlayer != null)
                {
                    m_RobotRootForPlayer.SetActive(isShow);
                }
                if (m_RobortCancelBtn != null)
                {
                    m_RobortCancelBtn.enabled = true;
                }
            }
            else
            {
                if (m_RobotRootForWatch != null)
                {
                    m_RobotRootForWatch.SetActive(isShow);
                }
                if (m_RobotRootForPlayer != null)
                {
                    m_RobotRootForPlayer.SetActive(false);
                }
                if (m_RobortCancelBtn != null)
                {
                    m_RobortCancelBtn.enabled = false;
                }
            }
        }

        /// <summary>
        /// Same as Inverse.
        /// </summary>
        internal void StopHeadExplosion()
        {
            if (m_HeadExplosion != null)
            {
                m_HeadExplosion.Stop();
                m_HeadExplosion.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Same as Lobby.
        /// </summary>
        internal void SetWillLobby(bool isShow)
        {
            if (m_WillLobbyRoot != null)
            {
                m_WillLobbyRoot.SetActive(isShow);
            }
        }

        /// <summary>
        /// Same as IsMySeat.
        /// </summary>
        internal void ApplyMySeatLayout(bool isMySeat)
        {
            if (m_NicknameTxt != null)
            {
                m_NicknameTxt.gameObject.SetActive(!isMySeat);
            }
            if (m_ChipsRootRtf != null)
            {
                m_ChipsRootRtf.anchoredPosition = new Vector2(6, isMySeat ? -69 : -92);
            }
        }

        /// <summary>
        /// Same as GetChipsTrans: the seat's own transform.
        /// </summary>
        internal Transform GetRootTransform()
        {
            return transform;
        }
    }
}
