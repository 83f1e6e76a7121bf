/*
 * Checks the seat's player panel, shown in a horizontal and a vertical layout (Scene.UiH and
 * Scene.UiV), against the calls that seat, update, empty, reset and animate it. A check often
 * reads one layout after one call and the other layout after the next, so the two layouts are
 * expected to stay in step. State is read through private UI fields by name, through the seat's
 * properties, through the requests recorded by GameServer and through whether the sound manager
 * reports a clip as playing.
 */
using System.Linq;
using ClientProto;
using Game42.Example;
using GameServerStub;
using GAPLEProto;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game42.Tests
{
    public class SeatTests : SeatTest
    {
        [Fact]
        public void SeatingAPlayerShowsNameChipsHeadAndReadsBack()
        {
            // Another player who is seated but not playing. Chips are shown with thousands
            // separators, the head sprite follows the member's icon string, and the chips block
            // sits at y -92.
            Sit (false, false);
            foreach (UIGame42PlayerUI ui in new[] { Scene.UiH, Scene.UiV })
            {
                Assert.True (Shown (ui, "m_SitdownRoot"));
                Assert.False (Shown (ui, "m_NoSitdownRoot"));
                Assert.Equal ("Budi", Text (ui, "m_NicknameTxt"));
                Assert.Equal ("5,000", Text (ui, "m_ChipsTxt"));
                Assert.Equal ("Head/4", Get<Image> (ui, "m_HeadImg").sprite.name);
                Assert.Equal (-92f, Get<RectTransform> (ui, "m_ChipsRootRtf").anchoredPosition.y);
            }
            // The properties read back the chair and member values; HeadIcon is the icon string
            // "4" read as the number 4.
            Assert.Equal (new object[] { 1, "p1", "Budi", 4, true, false, false }, new object[] { Seat.ChairId, Seat.PlayerId, Seat.PlayerName, Seat.HeadIcon, Seat.IsSet, Seat.IsPlaying, Seat.IsMySeat });

            // SetMember replaces the seated values from a RoomMember: chair 3, the new name, 700
            // chips (too few to need a separator) and head 2.
            Seat.SetMember (new RoomMember { chair = 3, bReady = true, id = "p3", name = "Sari", jetton = 700, icon = "2" }, true);
            Assert.Equal ("Sari", Text (Scene.UiV, "m_NicknameTxt"));
            Assert.Equal ("700", Text (Scene.UiH, "m_ChipsTxt"));
            Assert.Equal (3, Seat.CharId);
            Assert.Equal (2, Seat.HeadIconID);
        }

        [Fact]
        public void RefreshColoursTheHeadAndShowsWaitingForTheOwnSpectatingSeat()
        {
            // Own seat while not playing: the head is grey, the waiting marker shows, the name is
            // hidden, and the chips block sits at y -69 instead of -92.
            Sit (true, false);
            Assert.Equal (Color.gray, Get<Image> (Scene.UiH, "m_HeadImg").color);
            Assert.True (Shown (Scene.UiH, "m_WaitRoot"));
            Assert.False (Get<Text> (Scene.UiH, "m_NicknameTxt").gameObject.activeSelf);
            Assert.Equal (-69f, Get<RectTransform> (Scene.UiV, "m_ChipsRootRtf").anchoredPosition.y);

            // UpdateData with isPlaying true restores the white head and hides the waiting marker.
            // SetData with bIsSet false switches the panel to the empty-seat root.
            Seat.UpdateData (new ChairStatus { charId = 1, bIsSet = true, playerNickName = "Budi", isPlaying = true, holeCards = new int[0] });
            Assert.Equal (Color.white, Get<Image> (Scene.UiV, "m_HeadImg").color);
            Assert.False (Shown (Scene.UiV, "m_WaitRoot"));

            Seat.SetData (new ChairStatus { charId = 1, bIsSet = false, holeCards = new int[0] });
            Assert.False (Shown (Scene.UiH, "m_SitdownRoot"));
            Assert.True (Shown (Scene.UiH, "m_NoSitdownRoot"));
        }

        [Fact]
        public void SetPlayerIgnoresNullAndTakesHeadZeroForAnUnusableIcon()
        {
            Sit (false);
            // A null chair is ignored as a whole: neither the new member's icon 9 nor the own-seat
            // flag is taken.
            Seat.SetPlayer (null, new RoomMember { icon = "9" }, true);
            Assert.Equal (4, Seat.HeadIcon);
            Assert.False (Seat.IsMySeat);

            // The non-numeric icon "x" gives head 0 and the sprite Head/0.
            Seat.InitPlayer (new ChairStatus { bIsSet = true, playerNickName = "Eka", holeCards = new int[0] }, new RoomMember { icon = "x" }, false);
            Assert.Equal (0, Seat.HeadIcon);
            Assert.Equal ("Head/0", Get<Image> (Scene.UiH, "m_HeadImg").sprite.name);
        }

        [Fact]
        public void ComparedPlayerKeepsFinalAndCarriedChipsApart()
        {
            Sit (false);
            // After a comparison, the panel shows finalJetton. The profile opened from the head
            // button shows finalJetton and allPacketJetton separately. SetMonopoly fills the same
            // two values from its CmpPlayer.
            Seat.SetCmpPlayer (new CmpPlayer { CharId = 1, playerid = "p1", nickName = "Budi", finalJetton = 6500, allPacketJetton = 9000 });
            Assert.Equal ("6,500", Text (Scene.UiH, "m_ChipsTxt"));
            Click (Scene.UiH, "m_HeadBtn");
            Assert.Equal ("6,500", Text (Scene.Profile, "m_ChipsTxt"));
            Assert.Equal ("9,000", Text (Scene.Profile, "m_AllPacketTxt"));

            Seat.SetMonopoly (new CmpPlayer { CharId = 1, playerid = "p1", nickName = "Budi", finalJetton = 100, allPacketJetton = 200 });
            Assert.Equal ("100", Text (Scene.UiV, "m_ChipsTxt"));
            Click (Scene.UiV, "m_HeadBtn");
            Assert.Equal ("100", Text (Scene.Profile, "m_ChipsTxt"));
            Assert.Equal ("200", Text (Scene.Profile, "m_AllPacketTxt"));
        }

        [Fact]
        public void EmptyingTheSeatShowsTheEmptySeat()
        {
            Sit (true);
            // ClearInfo empties the seat even with the robot marker on. The empty root shows, the
            // seated root and the watch robot marker are hidden, PlayerId is empty, HeadIcon is -1
            // and IsSelf is false.
            Seat.SetRobot (true);
            Seat.ClearInfo ();
            Assert.True (Shown (Scene.UiH, "m_NoSitdownRoot"));
            Assert.False (Shown (Scene.UiV, "m_SitdownRoot"));
            Assert.False (Shown (Scene.UiH, "m_RobotRootForWatch"));
            Assert.Equal (new object[] { string.Empty, -1, false }, new object[] { Seat.PlayerId, Seat.HeadIcon, Seat.IsSelf });

            Sit (false);
            // ClearPlayer also resets ChairId to 0.
            Seat.ClearPlayer ();
            Assert.True (Shown (Scene.UiV, "m_NoSitdownRoot"));
            Assert.Equal (0, Seat.ChairId);

            ChairStatus chair = Sit (false);
            // Compared ends the round for this seat. It clears playing, the dealer marker that
            // UpdateAllIn had shown and the lacking marks. It also sets the wait action on the
            // very status object passed to Sit, so the seat writes to the object it was given.
            Seat.UpdateAllIn (true);
            Seat.UpdateNotHaveDice (new[] { 2 });
            Seat.Compared ();
            Assert.Equal (new object[] { false, false, "p1" }, new object[] { Seat.IsPlaying, Seat.IsDealer, Seat.PlayerUid });
            Assert.False (Shown (Scene.UiH, "m_DRoot"));
            Assert.Equal (string.Empty, SeatScene.Marks (Scene.LackV));
            Assert.Equal (enTPBetState.enTPBetState_WAIT, chair.playerAction);
        }

        [Fact]
        public void ResetStateClearsTheRoundMarkersAndKeepsTheSeatFlags()
        {
            ChairStatus chair = Sit (true);
            // Builds up round state. willLobby is set on the held status object directly, with no
            // call, and Initlize still shows the lobby marker, so the seat reads that object
            // again.
            Seat.UpdateAllIn (true);
            Seat.StartCountdown (5000, 5000);
            Seat.StartGame ();
            Seat.NotifyJetton (true);
            chair.willLobby = true;
            Scene.Run (0.1f);

            // Initlize hides the round markers (countdown, pass, win tip and the card tag) and
            // restores the white head. It keeps the dealer and lobby markers.
            Seat.Initlize ();
            Scene.Run (SeatScene.Frame);
            foreach (UIGame42PlayerUI ui in new[] { Scene.UiH, Scene.UiV })
            {
                Assert.False (Shown (ui, "m_CountdownRootGo"));
                Assert.False (Shown (ui, "m_PassRoot"));
                Assert.False (Shown (ui, "m_WinTipRoot"));
                Assert.True (Shown (ui, "m_DRoot"));
                Assert.True (Shown (ui, "m_WillLobbyRoot"));
                Assert.Equal (Color.white, Get<Image> (ui, "m_HeadImg").color);
            }
            Assert.False (Shown (Scene.CardH, "m_TagRoot"));
        }

        [Fact]
        public void ResetSysEndsTheRunningAnimations()
        {
            Sit (true);
            Seat.DrawCards (new[] { 1, 2, 3 });
            // Starts chip flights, a chip change and the head effect, and lets them run for 0.1 s.
            // ResetAll then ends them: the chips text jumps to the final 9,000, every fly chip is
            // hidden and the effect stops. The hand stays as dealt, and ResetSys also leaves it
            // alone.
            Seat.FlyToChipsPanel (new[] { Scene.Deck, Scene.Deck });
            Seat.UpdateJetton (9000, false);
            Seat.PinchPlayerPanel ();
            Scene.Run (0.1f);

            Seat.ResetAll ();
            Assert.Equal ("9,000", Text (Scene.UiH, "m_ChipsTxt"));
            Assert.All (Get<Image[]> (Scene.UiV, "m_FlyChips"), chip => Assert.False (chip.gameObject.activeSelf));
            Assert.False (Get<ParticleSystem> (Scene.UiH, "m_HeadExplosion").isPlaying);
            Assert.Equal ("1 2 3", SeatScene.Cards (Scene.CardH));

            Seat.ResetSys ();
            Assert.Equal ("1 2 3", SeatScene.Cards (Scene.CardV));
        }

        [Fact]
        public void StandbyAndLobbyMarkersFollowTheSeatAndSurviveARefresh()
        {
            Sit (false);
            // Standby and lobby each drive one marker in both layouts, and both markers stay shown
            // through Refresh.
            Seat.SetStandby (true);
            Seat.UpdateLobby (true);
            Seat.Refresh ();
            Assert.True (Shown (Scene.UiH, "m_WillStandupRoot"));
            Assert.True (Shown (Scene.UiV, "m_WillLobbyRoot"));
            Seat.UpdateStandby (false);
            Seat.SetLobby (false);
            Assert.False (Shown (Scene.UiV, "m_WillStandupRoot"));
            Assert.False (Shown (Scene.UiH, "m_WillLobbyRoot"));
        }

        [Fact]
        public void DealerMarkerFollowsTheSeat()
        {
            Sit (false);
            // Here UpdateAllIn(true) shows the dealer marker and sets IsD; NotifyHaveACard(false)
            // hides the marker again.
            Seat.UpdateAllIn (true);
            Seat.Refresh ();
            Assert.True (Shown (Scene.UiH, "m_DRoot"));
            Assert.True (Seat.IsD);
            Seat.NotifyHaveACard (false);
            Assert.False (Shown (Scene.UiV, "m_DRoot"));
        }

        [Fact]
        public void SeatNumberIsShownFromOne()
        {
            // The index is zero-based and the text adds one, so 0 shows as 1 and 5 shows as 6.
            Seat.SetSeatIndex (0);
            Assert.Equal ("1", Text (Scene.UiH, "m_SeatNumTxt"));
            Seat.UpdateSeatIndex (5);
            Assert.Equal ("6", Text (Scene.UiV, "m_SeatNumTxt"));
        }

        [Fact]
        public void AutoPlayCancelSendsOneRequestFromTheOwnSeatOnly()
        {
            Sit (false);
            // On another seat, NotifyAllInJetton shows the watch robot marker, and pressing cancel
            // there records no request.
            Seat.NotifyAllInJetton (true);
            Assert.True (Shown (Scene.UiH, "m_RobotRootForWatch"));
            Assert.False (Shown (Scene.UiH, "m_RobotRootForPlayer"));
            int sent = GameServer.Requests.Count;
            Click (Scene.UiH, "m_RobortCancelBtn");
            Assert.Equal (sent, GameServer.Requests.Count);

            Sit (true);
            // On the own seat the player robot marker shows instead. Two presses add only one
            // request, CancelAuto.
            Seat.SetRobot (true);
            Assert.True (Shown (Scene.UiV, "m_RobotRootForPlayer"));
            Click (Scene.UiV, "m_RobortCancelBtn");
            Click (Scene.UiV, "m_RobortCancelBtn");
            Assert.Equal (sent + 1, GameServer.Requests.Count);
            Assert.Equal ("CancelAuto", GameServer.Requests.Last ());
        }

        [Fact]
        public void LackingNumbersShowTheirMarkers()
        {
            Sit (false);
            // Lacking numbers 0 and 6 show as the marks 06, and a null list clears every mark.
            Seat.UpdateNotHaveDice (new[] { 0, 6 });
            Assert.Equal ("06", SeatScene.Marks (Scene.LackH));
            Seat.SetNotHaveDice (null);
            Assert.Equal (string.Empty, SeatScene.Marks (Scene.LackV));
        }

        [Fact]
        public void TalkShowsTheTextAndPlaysTheClipItNames()
        {
            Sit (false);
            // PlayTalk shows the bubble in both layouts with the text and plays TalkClips[1].
            // ShowTalk(false, null) hides it again.
            Seat.PlayTalk (true, "Hurry up");
            Assert.True (Scene.TalkH.gameObject.activeSelf);
            Assert.Equal ("Hurry up", Text (Scene.TalkV, "m_TalkTxt"));
            Assert.True (SeatScene.Playing (UIGame42ResHelper.Instance.TalkClips[1]));
            Seat.ShowTalk (false, null);
            Assert.False (Scene.TalkV.gameObject.activeSelf);
        }

        [Fact]
        public void PanelsOpenAndClose()
        {
            // Each open or close call switches both layout roots together.
            Seat.CloseUI ();
            Assert.False (Scene.UiH.gameObject.activeSelf || Scene.UiV.gameObject.activeSelf);
            Seat.OpenUI ();
            Assert.True (Scene.UiH.gameObject.activeSelf && Scene.UiV.gameObject.activeSelf);
            Seat.HideUI ();
            Assert.False (Scene.UiH.gameObject.activeSelf || Scene.UiV.gameObject.activeSelf);
            Seat.ShowUI ();
            Assert.True (Scene.UiH.gameObject.activeSelf && Scene.UiV.gameObject.activeSelf);
        }

        [Fact]
        public void HeadButtonOpensTheProfileWithTheSeatsValues()
        {
            Sit (true);
            // The head button opens the profile with the seat's values, shows the own-seat root
            // and plays the click sound.
            Click (Scene.UiV, "m_HeadBtn");
            Assert.True (Scene.Profile.gameObject.activeSelf);
            Assert.Equal ("Budi", Text (Scene.Profile, "m_NicknameTxt"));
            Assert.Equal ("5,000", Text (Scene.Profile, "m_ChipsTxt"));
            Assert.Equal ("8,000", Text (Scene.Profile, "m_AllPacketTxt"));
            Assert.Equal ("Head/4", Get<Image> (Scene.Profile, "m_HeadImg").sprite.name);
            Assert.True (Shown (Scene.Profile, "m_MySeatRoot"));
            Assert.True (SeatScene.Playing (Sound (Game42SoundType.CLICK)));
        }

        [Fact]
        public void EmptySeatButtonShowsTheSitPanelForTheChair()
        {
            // An unset chair 3 with no member. The empty-seat button hides the first system panel,
            // shows the second, and shows the chair number as 3, without the one added to the seat
            // number.
            Seat.SetPlayer (new ChairStatus { charId = 3, holeCards = new int[0] }, null, false);
            Scene.Run (SeatScene.Frame);
            Click (Scene.UiH, "m_NoSeatBtn");
            GameObject[] panels = Get<GameObject[]> (Scene.Root, "m_SystemPanels");
            Assert.False (panels[0].activeSelf);
            Assert.True (panels[1].activeSelf);
            Assert.Equal ("3", Text (Scene.Root, "m_SystemChairTxt"));
        }

        [Fact]
        public void HeadEffectPlaysAndStopsPerLayout()
        {
            // PinchPlayerPanel starts the head effect in both layouts. RotateHideBottom(Vertical)
            // stops and hides only the vertical effect. After PlacePlayerPanel,
            // InversePanel(Horizontal) leaves only the vertical effect playing.
            Seat.PinchPlayerPanel ();
            ParticleSystem h = Get<ParticleSystem> (Scene.UiH, "m_HeadExplosion");
            ParticleSystem v = Get<ParticleSystem> (Scene.UiV, "m_HeadExplosion");
            Assert.True (h.isPlaying && h.gameObject.activeSelf && v.isPlaying);
            Seat.RotateHideBottom (UIWhirlScp.Kind.Vertical);
            Assert.True (h.isPlaying);
            Assert.False (v.isPlaying || v.gameObject.activeSelf);
            Seat.PlacePlayerPanel ();
            Seat.InversePanel (UIWhirlScp.Kind.Horizontal);
            Assert.False (h.isPlaying);
            Assert.True (v.isPlaying);
        }
    }
}
