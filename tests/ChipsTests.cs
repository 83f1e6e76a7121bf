using System.Collections;
using Game42.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game42.Tests
{
    public class ChipsTests : SeatTest
    {
        private static IEnumerator Then(IEnumerator routine, System.Action done)
        {
            yield return routine;
            done ();
        }

        [Fact]
        public void ChipsFlyToTheTargetsAndTheWaitEndsWithTheFlight()
        {
            Sit (true);
            Assert.Equal (new Transform[] { Scene.UiH.transform, Scene.UiV.transform }, Seat.GetCardTrans ());
            Assert.Equal (Seat.GetCardTrans (), Seat.GetPlayerItemTrans ());
            Assert.Equal (1.6f, Seat.FlyToChipsPanel (new[] { Scene.Deck, Scene.Deck }));
            Image[] chips = Get<Image[]> (Scene.UiH, "m_FlyChips");
            bool done = false;
            Seat.StartCoroutine (Then (Seat.WaitFlyChips (), () => done = true));
            // After 1 second the chips are in flight: shown, with a sprite, and strictly between
            // heights 1 and 299, so the wait has not yet ended.
            Scene.Run (1f);
            Assert.All (chips, chip => Assert.True (chip.gameObject.activeSelf));
            Assert.InRange (chips[0].transform.position.y, 1f, 299f);
            Assert.NotNull (chips[0].sprite);
            Assert.False (done);

            // At 2.8 seconds in all the wait has ended, the fifth chip of UiH sits at height 300
            // to three places, and every flying chip of UiV is hidden.
            Scene.Run (1.8f);
            Assert.True (done);
            Assert.Equal (300f, chips[4].transform.position.y, 3);
            Assert.All (Get<Image[]> (Scene.UiV, "m_FlyChips"), chip => Assert.False (chip.gameObject.activeSelf));

            // The same flag is reused for the second wait, so it is cleared before that wait
            // starts.
            done = false;
            Seat.FlyChipsToTable (new[] { Scene.Deck, Scene.Deck });
            Seat.StartCoroutine (Then (Seat.WaitChipsDone (), () => done = true));
            Scene.Run (2.8f);
            Assert.True (done);
        }

        [Fact]
        public void ChipsCountUpToTheNewAmount()
        {
            Sit (false);
            Seat.UpdateJetton (6000, false);
            // Half a second into the count the shown value, with separators stripped, lies
            // strictly between 5000 and 6000; by 1.1 seconds UiV shows the new amount with
            // thousands separators.
            Scene.Run (0.5f);
            Assert.InRange (long.Parse (Text (Scene.UiH, "m_ChipsTxt").Replace (",", string.Empty)), 5001, 5999);
            Scene.Run (0.6f);
            Assert.Equal ("6,000", Text (Scene.UiV, "m_ChipsTxt"));

            Seat.SetTotalJetton (7000);
            // Each click of the head button is checked against the profile's chip text, which
            // follows the latest total whether SetTotalJetton or NotifyAllPacket set it.
            Click (Scene.UiH, "m_HeadBtn");
            Assert.Equal ("7,000", Text (Scene.Profile, "m_ChipsTxt"));
            Seat.NotifyAllPacket (7500);
            Click (Scene.UiH, "m_HeadBtn");
            Assert.Equal ("7,500", Text (Scene.Profile, "m_ChipsTxt"));
        }

        [Fact]
        public void CountingStartsFromTheShownTextOrFromZero()
        {
            Sit (false);
            Seat.UpdateAllPacket (9000, true);
            Scene.Run (0.3f);
            long shown = long.Parse (Text (Scene.UiH, "m_ChipsTxt").Replace (",", string.Empty));
            // A second count started mid-way begins from the text already shown, so one frame
            // later the value lies between the new target plus one and the value shown before.
            Seat.UpdateAllPacket (2000, true);
            Scene.Run (SeatScene.Frame);
            Assert.InRange (long.Parse (Text (Scene.UiH, "m_ChipsTxt").Replace (",", string.Empty)), 2001, shown);
            Scene.Run (1f);
            Assert.Equal ("2,000", Text (Scene.UiH, "m_ChipsTxt"));

            // Text that does not parse as a number makes the count start from zero, so one frame
            // in the value is between 0 and 100.
            Get<Text> (Scene.UiV, "m_ChipsTxt").text = "none";
            Seat.UpdateJetton (1000, false);
            Scene.Run (SeatScene.Frame);
            Assert.InRange (long.Parse (Text (Scene.UiV, "m_ChipsTxt")), 0, 100);
        }

        [Fact]
        public void WinFloatsTheAmountAndTheTipSweepsIn()
        {
            Sit (true);
            Seat.ShowWinJetton (2500);
            Text win = Get<Text> (Scene.UiH, "m_ChipsWinTxt");
            // The win text is set at once but starts transparent. After 1 second it is opaque and
            // within 43 units of its anchor height, and by 2.6 seconds it has been cleared.
            Assert.Equal ("+2,500", win.text);
            Assert.Equal (0f, win.color.a);
            Scene.Run (1f);
            Assert.Equal (1f, win.color.a);
            Assert.InRange (win.rectTransform.anchoredPosition.y, -43f, 43f);
            Scene.Run (1.6f);
            Assert.Equal (string.Empty, win.text);

            // NotifyJetton(true) shows the tip root and its first child. After 2.2 seconds the
            // second child is hidden and the root's image is opaque, and ShowJetton(false) then
            // hides the root.
            Seat.NotifyJetton (true);
            GameObject tip = Get<GameObject> (Scene.UiV, "m_WinTipRoot");
            Assert.True (tip.activeSelf && tip.transform.GetChild (0).gameObject.activeSelf);
            Scene.Run (2.2f);
            Assert.False (tip.transform.GetChild (1).gameObject.activeSelf);
            Assert.Equal (1f, tip.GetComponent<Image> ().color.a);
            Seat.ShowJetton (false);
            Assert.False (tip.activeSelf);
        }

        [Fact]
        public void WinAmountCarriesItsSignAndColourWithZeroAsAWin()
        {
            Sit (false);
            // Zero is written with a plus sign and full red; a loss gets a minus sign and a red of
            // 184/255, and it is cleared by 2.6 seconds.
            Seat.SetWinJetton (0);
            Text win = Get<Text> (Scene.UiV, "m_ChipsWinTxt");
            Assert.Equal ("+0", win.text);
            Assert.Equal (1f, win.color.r);
            Seat.ShowWinJetton (-1200);
            Assert.Equal ("-1,200", win.text);
            Assert.Equal (184f / 255f, win.color.r, 3);
            Scene.Run (2.6f);
            Assert.Equal (string.Empty, win.text);
        }

        [Fact]
        public void StartingPlayShowsThePassMarkerWithOnePulse()
        {
            Sit (false);
            Seat.StartGame ();
            GameObject pass = Get<GameObject> (Scene.UiH, "m_PassRoot");
            Assert.True (pass.activeSelf);
            // The pass marker's scale pulses to 1.2 at 0.2 seconds and is back to 1 by 0.5
            // seconds; after BeginPlay the marker under UiV is shown.
            Scene.Run (0.2f);
            Assert.Equal (1.2f, pass.transform.localScale.x, 3);
            Scene.Run (0.3f);
            Assert.Equal (1f, pass.transform.localScale.x, 3);
            Seat.BeginPlay ();
            Assert.True (Shown (Scene.UiV, "m_PassRoot"));
        }
    }
}
