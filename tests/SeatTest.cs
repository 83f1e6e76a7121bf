/*
 * Builds a fresh scene and seat for every test and offers helpers that read a view's private
 * fields by name, press its buttons and fetch sounds. The constructor first kills all running
 * DOTween tweens, so that animations left over from an earlier test cannot move this test's views.
 * It then steps one frame so the seat finishes starting up before any test call.
 */
using ClientProto;
using DG.Tweening;
using Game42.Example;
using GAPLEProto;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's frame step is global, so the seats are stepped one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace Game42.Tests
{
    /// <summary> A started seat built as the example builds it. </summary>
    public abstract class SeatTest
    {
        internal readonly SeatScene Scene;
        internal readonly UIGame42Player Seat;

        protected SeatTest()
        {
            DOTween.KillAll ();
            Scene = new SeatScene ();
            Seat = Scene.Seat;
            Scene.Run (SeatScene.Frame);
        }

        /// <summary>
        /// Seats one fixed player in chair 1 with 5000 chips, 8000 carried and no hole cards, then
        /// steps a frame so the views update. It returns the status object itself, so a test can
        /// change a field on it later and see whether the seat reads it.
        /// </summary>
        internal ChairStatus Sit(bool isMySeat, bool isPlaying = true)
        {
            ChairStatus chair = new ChairStatus { charId = 1, bIsSet = true, playerid = "p1", playerNickName = "Budi", totalJetton = 5000, allPacketJetton = 8000, isPlaying = isPlaying, holeCards = new int[0] };
            Seat.SetPlayer (chair, new RoomMember { icon = "4" }, isMySeat);
            Scene.Run (SeatScene.Frame);
            return chair;
        }

        internal static T Get<T>(object owner, string field)
        {
            return SeatScene.Get<T> (owner, field);
        }

        internal static string Text(object owner, string field)
        {
            return Get<Text> (owner, field).text;
        }

        internal static bool Shown(object owner, string field)
        {
            return Get<GameObject> (owner, field).activeSelf;
        }

        internal static void Click(object owner, string button)
        {
            Get<Button> (owner, button).OnPointerClick (new PointerEventData ());
        }

        internal static AudioClip Sound(Game42SoundType type)
        {
            return LMMonoSingleton<Game42LocManager>.GetInstance ().GetSound (type);
        }
    }
}
