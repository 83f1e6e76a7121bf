/*
 * Times the own seat's turn countdown by stepping the scene and reading the ring fill, the shown
 * number, the card tag and whether the last-seconds warning sound is playing. The Warning getter
 * looks that clip up by sound type each time it is read.
 */
using Game42.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game42.Tests
{
    public class TurnTests : SeatTest
    {
        private static AudioClip Warning
        {
            get { return Sound (Game42SoundType.PLAYER_LAST5S); }
        }

        [Fact]
        public void CountdownShowsRingNumberAndTagWarnsAtThreeSecondsAndClearsAtZero()
        {
            Sit (true);
            // 5000 ms left of 10000: after 0.5 s the ring is 4.5 / 10 = 0.45 full and shows 5. At
            // 2.5 s left it shows 3 and the warning plays. After 5.1 s in all, the ring, the tag
            // and the warning are cleared.
            Seat.StartCountdown (5000, 10000);
            Scene.Run (0.5f);
            Assert.True (Shown (Scene.UiH, "m_CountdownRootGo"));
            Assert.Equal (0.45f, Get<Image> (Scene.UiV, "m_CountdownImg").fillAmount, 3);
            Assert.Equal ("5", SeatScene.Number (Scene.UiH));
            Assert.True (Shown (Scene.CardV, "m_TagRoot"));
            Assert.False (SeatScene.Playing (Warning));

            Scene.Run (2f);
            Assert.Equal ("3", SeatScene.Number (Scene.UiV));
            Assert.True (SeatScene.Playing (Warning));

            Scene.Run (2.6f);
            Assert.False (Shown (Scene.UiH, "m_CountdownRootGo"));
            Assert.False (Shown (Scene.CardH, "m_TagRoot"));
            Assert.False (SeatScene.Playing (Warning));
        }

        [Fact]
        public void CountdownIsClampedWarnsOnceAndAReplacedOneCompletes()
        {
            Sit (true);
            // 12000 left of 10000 is clamped to a full ring and the number 10.
            Seat.StartTimer (12000, 10000);
            Scene.Run (SeatScene.Frame);
            Assert.Equal (1f, Get<Image> (Scene.UiH, "m_CountdownImg").fillAmount);
            Assert.Equal ("10", SeatScene.Number (Scene.UiH));

            // With 2000 left the warning starts at once. Once stopped by hand, it stays silent for
            // the next 0.5 s, so the warning plays once per countdown.
            Seat.StartTimer (2000, 10000);
            Scene.Run (SeatScene.Frame);
            Assert.True (SeatScene.Playing (Warning));
            LMMonoSingleton<SoundManager>.GetInstance ().StopSound (Warning);
            Scene.Run (0.5f);
            Assert.False (SeatScene.Playing (Warning));

            // A new countdown of 8000 stops a warning that is already playing and shows the tag
            // straight away. A countdown of 0 hides the ring after one frame.
            LMMonoSingleton<SoundManager>.GetInstance ().PlaySound (Warning);
            Seat.StartCountdown (8000, 10000);
            Assert.False (SeatScene.Playing (Warning));
            Assert.True (Shown (Scene.CardH, "m_TagRoot"));
            Scene.Run (SeatScene.Frame);
            Assert.Equal ("8", SeatScene.Number (Scene.UiV));

            Seat.StartCountdown (0, 10000);
            Scene.Run (SeatScene.Frame);
            Assert.False (Shown (Scene.UiV, "m_CountdownRootGo"));
        }
    }
}
