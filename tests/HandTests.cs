/*
 * Exercises a seated player's hand, which is shown twice: once in a horizontal row and once in a
 * vertical row (Scene.CardH and Scene.CardV). The checks expect the two rows to show the same
 * cards. Each test seats a player with Sit, drives the seat through its public card calls, and
 * reads back the private m_Cards views and the scene's text form of a row. In that text form a
 * number is a face-up card and # is a card back. Timed work such as flights and shine sweeps is
 * advanced with Scene.Run.
 */
using System.Linq;
using Game42.Example;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game42.Tests
{
    public class HandTests : SeatTest
    {
        /// <summary>
        /// Reads a hand view's private m_Cards array by field name, so that tests can reach a card
        /// view by slot position in the row rather than by card value.
        /// </summary>
        private static UIGame42Card[] Views(UIGame42PlayerCard hand)
        {
            return Get<UIGame42Card[]> (hand, "m_Cards");
        }

        /// <summary>
        /// The same event object is passed to begin, drag and end, so the whole gesture happens at
        /// one x. That x alone decides where the card lands: 100 lies past the right end of a
        /// three-card row, and -100 lies past the left end.
        /// </summary>
        private static void Drag(UIGame42Card card, float x)
        {
            PointerEventData eventData = new PointerEventData { position = new Vector2 (x, 0f) };
            card.OnBeginDrag (eventData);
            card.OnDrag (eventData);
            card.OnEndDrag (eventData);
        }

        [Fact]
        public void OwnHandShowsItsValuesAndRaisesTheChosenCard()
        {
            Sit (true);
            Seat.DrawCards (new[] { 5, 9, 2 });
            Assert.Equal ("5 9 2", SeatScene.Cards (Scene.CardH));
            Assert.Equal ("5 9 2", SeatScene.Cards (Scene.CardV));
            Assert.Equal (new[] { 5, 9, 2 }, Seat.GetCardDisplayLst ());

            // ShowKeys raises card 9 to y 20 in both rows and sets Page 1. The horizontal action
            // state then lowers only the horizontal view and resets its Page to -1.
            // ClearCard(Vertical) lowers the vertical view.
            Seat.ShowKeys (true, 9, 1);
            UIGame42Card[] nine = Seat.GetTargetCard (9);
            Assert.Equal (new[] { 20f, 20f }, new[] { nine[0].transform.localPosition.y, nine[1].transform.localPosition.y });
            Assert.Equal (1, nine[0].Page);
            Seat.ChangeActionState (UIWhirlScp.Kind.Horizontal);
            Assert.Equal (new[] { 0f, 20f }, new[] { nine[0].transform.localPosition.y, nine[1].transform.localPosition.y });
            Assert.Equal (-1, nine[0].Page);
            Seat.ClearCard (UIWhirlScp.Kind.Vertical);
            Assert.Equal (0f, nine[1].transform.localPosition.y);

            // After the list is cleared, a key request for 5 must leave the first target view at
            // its rest height of 0.
            Seat.ClearCardList ();
            Seat.SetKeyModle (true, 5, 0);
            Assert.Equal (0f, Seat.GetTargetCards (5)[0].transform.localPosition.y);
        }

        [Fact]
        public void OtherSeatsShowTheirCountAsBacksAndTheirCardsFaceUp()
        {
            // Another player's seat: UpdateCardNum shows a count as backs and ShowCards turns
            // values face up. SetCardCount followed by Refresh shrinks four backs to one.
            Sit (false);
            Seat.UpdateCardNum (4);
            Assert.Equal ("# # # #", SeatScene.Cards (Scene.CardH));
            Seat.ShowCards (new[] { 3, 8 });
            Assert.Equal ("3 8", SeatScene.Cards (Scene.CardV));
            Seat.SetCardCount (1);
            Seat.Refresh ();
            Assert.Equal ("#", SeatScene.Cards (Scene.CardH));
        }

        [Fact]
        public void PlayedCardLeavesTheHandAndTheRestCloseUp()
        {
            Sit (true);
            Seat.DrawCards (new[] { 4, 7, 1 });
            // GetTargetCard returns a pair for the slot holding the value, with the horizontal
            // view first and the vertical view second. Here 7 sits in slot 1 of 4 7 1.
            UIGame42Card[] target = Seat.GetTargetCard (7);
            Assert.Same (Views (Scene.CardH)[1], target[0]);
            Assert.Same (Views (Scene.CardV)[1], target[1]);

            // Playing 7 removes it from the list and from both rows. The two remaining views close
            // up about the row's centre, at x -32 and 32, so neighbours end up 64 apart.
            Seat.DrawCardFromLstByIndex (7);
            Assert.Equal ("4 1", SeatScene.Cards (Scene.CardH));
            Assert.Equal (new[] { 4, 1 }, Seat.GetCardList ());
            Assert.Equal (new[] { -32f, 32f }, new[] { Views (Scene.CardH)[0].transform.position.x, Views (Scene.CardH)[1].transform.position.x });

            // RemoveCard also goes by value, which leaves only 1 in the vertical row.
            Seat.RemoveCard (4);
            Assert.Equal ("1", SeatScene.Cards (Scene.CardV));
        }

        [Fact]
        public void TargetCardIsNullWhenNotHeldAndTheLastCardForAnotherSeat()
        {
            Sit (true);
            Seat.DrawCards (new[] { 4, 7 });
            // An absent value gives a two-element array of nulls, not null. Removing that value
            // leaves the rows and the list as dealt.
            Assert.Equal (new UIGame42Card[2], Seat.GetTargetCard (5));

            Seat.RemoveCard (5);
            Assert.Equal ("4 7", SeatScene.Cards (Scene.CardH));
            Assert.Equal (new[] { 4, 7 }, Seat.GetCardDisplayLst ());

            // For another seat showing three backs, the vertical view returned for 4 is slot 6 of
            // m_Cards. Value 4 was never shown, so here the lookup goes by position rather than by
            // value.
            Sit (false);
            Seat.UpdateCardNum (3);
            Assert.Same (Views (Scene.CardV)[6], Seat.GetTargetCards (4)[1]);
        }

        [Fact]
        public void DealtCardFliesFromTheDeckAndRaisesTheCount()
        {
            Sit (true);
            Transform[] deck = { Scene.Deck, Scene.Deck };
            Seat.FlyToCards (0, deck);
            // After 0.06 s the first card is active and still in flight, with its y strictly
            // between the two ends of the flight. The vertical row already counts one back.
            Scene.Run (0.06f);
            UIGame42Card card = Views (Scene.CardH)[0];
            Assert.True (card.gameObject.activeSelf);
            Assert.InRange (card.transform.position.y, 1f, 299f);
            Assert.Equal ("#", SeatScene.Cards (Scene.CardV));

            // A further 0.1 s ends the flight: the card rests in its slot at local position zero
            // with unit scale. FlyCardsToHand for index 1 then adds a second back to both rows
            // within 0.2 s.
            Scene.Run (0.1f);
            Assert.Equal (Vector3.zero, card.transform.localPosition);
            Assert.Equal (Vector3.one, card.transform.localScale);
            Seat.FlyCardsToHand (1, deck);
            Scene.Run (0.2f);
            Assert.Equal ("# #", SeatScene.Cards (Scene.CardH));
            Assert.Equal ("# #", SeatScene.Cards (Scene.CardV));
        }

        [Fact]
        public void ShineSweepsAcrossTheShownCardsAndClears()
        {
            Sit (true);
            Seat.DrawCards (new[] { 1, 2 });
            Image[] shines = Views (Scene.CardH).Select (card => Get<Image> (card, "m_ShineImg")).ToArray ();
            Seat.StartCoroutine (Seat.PlayShine (new[] { 1, 2 }));
            // Stepping frame by frame follows the sweep. After one frame the first card shows
            // Shine/0 while the second is hidden. Two frames later the first is hidden and the
            // second shows Shine/1.
            Scene.Run (SeatScene.Frame);
            Assert.Equal ("Shine/0", shines[0].sprite.name);
            Assert.False (shines[1].gameObject.activeSelf);
            Scene.Run (SeatScene.Frame * 2);
            Assert.False (shines[0].gameObject.activeSelf);
            Assert.Equal ("Shine/1", shines[1].sprite.name);
            Assert.True (shines[1].gameObject.activeSelf);

            // ShineCards runs a whole sweep. Within 0.2 s every shine image is hidden again, and
            // the vertical row still shows both values.
            Seat.StartCoroutine (Seat.ShineCards (new[] { 1, 2 }));
            Scene.Run (0.2f);
            Assert.All (shines, shine => Assert.False (shine.gameObject.activeSelf));
            Assert.Equal ("1 2", SeatScene.Cards (Scene.CardV));
        }

        [Fact]
        public void DraggingACardReordersTheHandUnlessDragIsOff()
        {
            Sit (true);
            Seat.DrawCards (new[] { 1, 2, 3 });
            // Dragging slot 0 past the right end moves card 1 to the back: 1 2 3 becomes 2 3 1,
            // both in the list and in the other row. The view now in slot 0 is at rest.
            Drag (Views (Scene.CardH)[0], 100f);
            Assert.Equal (new[] { 2, 3, 1 }, Seat.GetCardDisplayLst ());
            Assert.Equal ("2 3 1", SeatScene.Cards (Scene.CardV));
            Assert.Equal (Vector3.zero, Views (Scene.CardH)[0].transform.localPosition);

            // With dragging switched off, a drag leaves the order alone. SetCardControllable(true)
            // turns dragging back on, and a drag of slot 2 past the left end moves 1 back to the
            // front.
            Seat.NotifyCardDragState (false);
            Drag (Views (Scene.CardV)[0], 100f);
            Assert.Equal (new[] { 2, 3, 1 }, Seat.GetCardDisplayLst ());
            Seat.SetCardControllable (true);
            Drag (Views (Scene.CardV)[2], -100f);
            Assert.Equal (new[] { 1, 2, 3 }, Seat.GetCardDisplayLst ());
        }

        [Fact]
        public void DealKeepsADraggedOrderForTheSameSetAndTakesANewSetWhole()
        {
            Sit (true);
            Seat.DrawCards (new[] { 1, 2, 3 });
            Drag (Views (Scene.CardH)[0], 100f);
            // A second-round deal of the same set in another order keeps the dragged order 2 3 1,
            // which RefreshKeys then shows in the row. A deal of a different set replaces the
            // order whole, and a two-card deal shrinks the rows to two.
            Seat.DrawCardsOnSecondRound (new[] { 3, 1, 2 });
            Assert.Equal (new[] { 2, 3, 1 }, Seat.GetCardDisplayLst ());
            Seat.RefreshKeys ();
            Assert.Equal ("2 3 1", SeatScene.Cards (Scene.CardH));

            Seat.DrawCards (new[] { 1, 2, 4 });
            Assert.Equal (new[] { 1, 2, 4 }, Seat.GetCardDisplayLst ());
            Seat.DrawCards (new[] { 4, 1 });
            Assert.Equal ("4 1", SeatScene.Cards (Scene.CardV));
        }
    }
}
