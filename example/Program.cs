/*
 * Drives one seat through a short round with no server. It builds the seat's objects with
 * SeatScene, seats a player, deals seven cards, runs a turn countdown, plays a card and shows a
 * win, stepping engine frames between calls. After each step it prints what the horizontal panels
 * show, read back from their private fields.
 */
using System;
using ClientProto;
using GAPLEProto;
using UnityEngine;

namespace Game42.Example
{
    /// <summary> Starts one seat and drives a short round through the seat's own methods. </summary>
    internal static class Program
    {
        private static void Main()
        {
            SeatScene scene = new SeatScene ();
            UIGame42Player seat = scene.Seat;
            // Frame divided by Frame rounds to exactly one engine step before the seat is first
            // used.
            scene.Run (SeatScene.Frame);

            ChairStatus chair = new ChairStatus { charId = 2, bIsSet = true, playerid = "p2", playerNickName = "Ayu", totalJetton = 12000, allPacketJetton = 12000, isPlaying = true, holeCards = new int[0] };
            seat.SetPlayer (chair, new RoomMember { chair = 2, bReady = true, id = "p2", name = "Ayu", jetton = 12000, icon = "3" }, true);
            seat.SetSeatIndex (2);
            Print (scene, "seated");

            int[] hand = { 6, 13, 20, 27, 3, 10, 0 };
            Transform[] deck = { scene.Deck, scene.Deck };
            for (int i = 0; i < hand.Length; i++)
            {
                seat.FlyToCards (i, deck);
                // 0.2 s is 10 steps of 0.02 s, so each card gets ten frames before the next one
                // starts.
                scene.Run (0.2f);
            }
            Print (scene, "dealt backs");
            seat.DrawCards (hand);
            Print (scene, "dealt");

            seat.StartCountdown (5000, 15000);
            // 2.5 s is 125 steps, and the Run after the card is played adds 2.6 s, or 130 steps,
            // so 5.1 s pass in all after StartCountdown.
            scene.Run (2.5f);
            Print (scene, "turn, 2.5 s left");
            Console.WriteLine ("warning sound playing: {0}", SeatScene.Playing (LMMonoSingleton<Game42LocManager>.GetInstance ().GetSound (Game42SoundType.PLAYER_LAST5S)));
            seat.DrawCardFromLstByIndex (20);
            scene.Run (2.6f);
            Print (scene, "played 20, turn over");

            seat.UpdateNotHaveDice (new[] { 1, 4 });
            seat.UpdateJetton (15000, false);
            seat.ShowWinJetton (3000);
            scene.Run (1f);
            Print (scene, "won 3000");
        }

        /// <summary>
        /// Only the horizontal layout's views are read; the vertical ones are built but never
        /// printed.
        /// </summary>
        private static void Print(SeatScene scene, string step)
        {
            UIGame42PlayerUI ui = scene.UiH;
            Console.WriteLine ("{0}: name '{1}', seat '{2}', chips '{3}', win '{4}', countdown '{5}', cards [{6}], lacking [{7}]", step,
                SeatScene.Get<UnityEngine.UI.Text> (ui, "m_NicknameTxt").text,
                SeatScene.Get<UnityEngine.UI.Text> (ui, "m_SeatNumTxt").text,
                SeatScene.Get<UnityEngine.UI.Text> (ui, "m_ChipsTxt").text,
                SeatScene.Get<UnityEngine.UI.Text> (ui, "m_ChipsWinTxt").text,
                SeatScene.Number (ui), SeatScene.Cards (scene.CardH), SeatScene.Marks (scene.LackH));
        }
    }
}
