/*
 * Stands in for a loaded scene around one UIGame42Player. The constructor creates the root, the
 * shared resources, the profile page, a deck point, and the seat with a horizontal and a vertical
 * set of panel, hand, lack and talk views. It writes each of these into its owner's private
 * serialized field by reflection. Run then advances the engine in fixed frames, and the static
 * readers turn the active images and marks back into short strings. Every field name used here
 * must name an instance field on the owner's runtime type, or GetField returns null and the call
 * throws.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Game42.Example
{
    /// <summary>
    /// The engine's part for one seat: builds the objects a scene would hold, fills their
    /// serialized fields as scene loading does, and steps frames.
    /// </summary>
    internal class SeatScene
    {
        /// <summary>
        /// Seconds per engine step, which is 50 steps per second.
        /// </summary>
        internal const float Frame = 0.02f;

        internal readonly UIGame42Root Root;
        internal readonly UIGame42ProfilePage Profile;
        internal readonly UIGame42Player Seat;
        /// <summary>
        /// The H and V fields hold the same objects that are handed to the seat, so the readers see
        /// whatever the seat later changes on them.
        /// </summary>
        internal readonly UIGame42PlayerUI UiH;
        internal readonly UIGame42PlayerUI UiV;
        internal readonly UIGame42PlayerCard CardH;
        internal readonly UIGame42PlayerCard CardV;
        internal readonly UIGame42PlayerLack LackH;
        internal readonly UIGame42PlayerLack LackV;
        internal readonly UIGame42PlayerTalk TalkH;
        internal readonly UIGame42PlayerTalk TalkV;
        internal readonly Transform Deck;

        internal SeatScene()
        {
            Root = Add<UIGame42Root> ("UIGame42Root", null);
            // Indices 0 and 1 are what UIGame42Root.RefreshSystemPanel compares against its kind
            // argument to choose the one panel to show.
            Set (Root, "m_SystemPanels", new[] { Go ("SystemPanel0", Root.transform), Go ("SystemPanel1", Root.transform) });
            Field<Text> (Root, "m_SystemChairTxt", Root.transform);
            UIGame42ResHelper res = Root.gameObject.AddComponent<UIGame42ResHelper> ();
            // UIGame42PlayerTalk.Set finds a talk clip by comparing the clip's name with the text
            // to show.
            Set (res, "m_ShineSprites", new[] { Resources.Load<Sprite> ("Shine/0"), Resources.Load<Sprite> ("Shine/1"), Resources.Load<Sprite> ("Shine/2") });
            Set (res, "m_TalkClips", new[] { Resources.Load<AudioClip> ("Nice play"), Resources.Load<AudioClip> ("Hurry up") });
            Profile = Add<UIGame42ProfilePage> ("UIGame42ProfilePage", Root.transform);
            Field<Image> (Profile, "m_HeadImg", Profile.transform);
            Field<Text> (Profile, "m_NicknameTxt", Profile.transform);
            Field<Text> (Profile, "m_ChipsTxt", Profile.transform);
            Field<Text> (Profile, "m_AllPacketTxt", Profile.transform);
            Set (Profile, "m_MySeatRoot", Go ("m_MySeatRoot", Profile.transform));
            // The page stays hidden until UIGame42ProfilePage.Open activates it.
            Profile.gameObject.SetActive (false);
            Deck = Go ("Deck", Root.transform).transform;
            // This is a fixed point 300 units up in the root's space, and Program passes it to
            // FlyToCards.
            Deck.localPosition = new Vector3 (0f, 300f, 0f);

            Seat = Add<UIGame42Player> ("UIGame42Player", Root.transform);
            Transform h = Go ("Horizontal", Seat.transform).transform;
            Transform v = Go ("Vertical", Seat.transform).transform;
            // Each assignment stores the view both in this scene's field and in the seat's private
            // field, so both refer to one object.
            Set (Seat, "m_UIScpH", UiH = Panel (h));
            Set (Seat, "m_UIScpV", UiV = Panel (v));
            Set (Seat, "m_CardScpH", CardH = Hand (h));
            Set (Seat, "m_CardScpV", CardV = Hand (v));
            Set (Seat, "m_LackScpH", LackH = Lack (h));
            Set (Seat, "m_LackScpV", LackV = Lack (v));
            Set (Seat, "m_TalkScpH", TalkH = Talk (h));
            Set (Seat, "m_TalkScpV", TalkV = Talk (v));
        }

        /// <summary> Steps frames of the engine for the given time. </summary>
        internal void Run(float seconds)
        {
            // The step count is seconds divided by Frame, rounded to the nearest whole number. A
            // quotient that floating point leaves just off 10 for 0.2 s still gives 10 steps, and
            // less than half a frame gives none.
            for (int i = 0; i < (int)System.Math.Round (seconds / Frame); i++)
            {
                Engine.Step (Frame);
            }
        }

        #region What the panels show
        /// <summary>
        /// Joins the shown countdown digits. grd hides the digit images past the number's length,
        /// and each shown image's sprite name has its "Digit/" prefix cut off, so grd(12) reads
        /// back as "12". Only digits active in the hierarchy count, so a hidden countdown root
        /// gives an empty string.
        /// </summary>
        internal static string Number(UIGame42PlayerUI ui)
        {
            StringBuilder number = new StringBuilder ();
            foreach (Image digit in Get<Image[]> (Get<UIGame42ImageText> (ui, "m_CountdownTxt"), "m_DigitImgs"))
            {
                if (digit.gameObject.activeInHierarchy)
                {
                    number.Append (digit.sprite.name.Substring ("Digit/".Length));
                }
            }
            return number.ToString ();
        }

        /// <summary> The shown cards, a face as its value and a back as '#'. </summary>
        internal static string Cards(UIGame42PlayerCard hand)
        {
            StringBuilder cards = new StringBuilder ();
            // Inactive card views lie past the hand's count and are skipped. A seven-card hand of
            // backs gives "# # # # # # #" once the trailing space is trimmed.
            foreach (UIGame42Card card in Get<UIGame42Card[]> (hand, "m_Cards"))
            {
                Image face = Get<Image> (card, "m_FaceImg");
                if (card.gameObject.activeSelf)
                {
                    cards.Append (face.gameObject.activeSelf ? face.sprite.name.Substring ("Card/".Length) : "#").Append (' ');
                }
            }
            return cards.ToString ().TrimEnd ();
        }

        internal static bool Playing(AudioClip clip)
        {
            AudioSource source;
            // True only when SoundManager has played this clip through PlaySound, so that a source
            // exists for it, and that source is still playing.
            return Get<Dictionary<AudioClip, AudioSource>> (LMMonoSingleton<SoundManager>.GetInstance (), "_sources").TryGetValue (clip, out source) && source.isPlaying;
        }

        internal static string Marks(UIGame42PlayerLack lack)
        {
            StringBuilder marks = new StringBuilder ();
            GameObject[] all = Get<GameObject[]> (lack, "m_Marks");
            // Mark indices run from 0 to 6, so each one is a single digit: marks 1 and 4 active
            // give "14", and no active marks give an empty string.
            for (int i = 0; i < all.Length; i++)
            {
                if (all[i].activeSelf)
                {
                    marks.Append (i);
                }
            }
            return marks.ToString ();
        }
        #endregion

        #region Building
        /// <summary>
        /// Finds a non-public instance field on the owner's runtime type and casts its value; a
        /// wrong name or a wrong type throws.
        /// </summary>
        internal static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue (owner);
        }

        private static void Set(object owner, string field, object value)
        {
            owner.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue (owner, value);
        }

        private static GameObject Go(string name, Transform parent)
        {
            GameObject go = new GameObject (name);
            go.transform.SetParent (parent);
            return go;
        }

        private static T Add<T>(string name, Transform parent) where T : Component, new()
        {
            return Go (name, parent).AddComponent<T> ();
        }

        /// <summary>
        /// Creates a child named after the field and assigns its component to that field, so names
        /// in the object tree match the field names.
        /// </summary>
        private static T Field<T>(object owner, string field, Transform parent) where T : Component, new()
        {
            T component = Add<T> (field, parent);
            Set (owner, field, component);
            return component;
        }

        private static UIGame42PlayerUI Panel(Transform parent)
        {
            UIGame42PlayerUI ui = Add<UIGame42PlayerUI> ("UIGame42PlayerUI", parent);
            Transform t = ui.transform;
            foreach (string root in new[] { "m_SitdownRoot", "m_NoSitdownRoot", "m_DRoot", "m_PassRoot", "m_WillLobbyRoot", "m_WillStandupRoot", "m_RobotRootForWatch", "m_RobotRootForPlayer", "m_WaitRoot" })
            {
                Set (ui, root, Go (root, t));
            }
            Image winTip = Add<Image> ("m_WinTipRoot", t);
            // The field holds the GameObject, not the Image, and Left and Right are bare children
            // under it.
            Set (ui, "m_WinTipRoot", winTip.gameObject);
            Go ("Left", winTip.transform);
            Go ("Right", winTip.transform);
            Set (ui, "m_ChipsRootRtf", Go ("m_ChipsRootRtf", t).transform);
            foreach (string text in new[] { "m_NicknameTxt", "m_ChipsTxt", "m_ChipsWinTxt", "m_SeatNumTxt" })
            {
                Field<Text> (ui, text, t);
            }
            Field<Image> (ui, "m_HeadImg", t);
            foreach (string button in new[] { "m_HeadBtn", "m_NoSeatBtn", "m_RobortCancelBtn" })
            {
                Field<Button> (ui, button, t);
            }
            GameObject countdown = Go ("m_CountdownRootGo", t);
            Set (ui, "m_CountdownRootGo", countdown);
            Field<Image> (ui, "m_CountdownImg", countdown.transform);
            UIGame42ImageText number = Field<UIGame42ImageText> (ui, "m_CountdownTxt", countdown.transform);
            // With two digit images the countdown shows at most two figures, so grd(123) draws
            // "12".
            Set (number, "m_DigitImgs", new[] { Add<Image> ("Digit0", number.transform), Add<Image> ("Digit1", number.transform) });
            Image[] chips = new Image[5];
            for (int i = 0; i < chips.Length; i++)
            {
                chips[i] = Add<Image> ("FlyChip" + i, t);
                // Each flying chip has a two-frame animation, which UISpriteAnimation.Update draws
                // only after cds(true) is called.
                Set (chips[i].gameObject.AddComponent<UISpriteAnimation> (), "m_Frames", new[] { Resources.Load<Sprite> ("Chip/0"), Resources.Load<Sprite> ("Chip/1") });
            }
            Set (ui, "m_FlyChips", chips);
            Field<ParticleSystem> (ui, "m_HeadExplosion", t);
            return ui;
        }

        private static UIGame42PlayerCard Hand(Transform parent)
        {
            UIGame42PlayerCard hand = Add<UIGame42PlayerCard> ("UIGame42PlayerCard", parent);
            UIGame42Card[] cards = new UIGame42Card[7];
            for (int i = 0; i < cards.Length; i++)
            {
                // Each card sits in its own slot object. UIGame42PlayerCard.UpdatePos spreads out
                // the slot parents, while the card's own local position is left free for raising
                // and dragging.
                cards[i] = Add<UIGame42Card> ("Card", Go ("Slot" + i, hand.transform).transform);
                Field<Image> (cards[i], "m_FaceImg", cards[i].transform);
                // The shine starts hidden, and SetShine shows it only for an index within the
                // hand's count.
                Field<Image> (cards[i], "m_ShineImg", cards[i].transform).gameObject.SetActive (false);
            }
            Set (hand, "m_Cards", cards);
            Set (hand, "m_TagRoot", Go ("m_TagRoot", hand.transform));
            return hand;
        }

        private static UIGame42PlayerLack Lack(Transform parent)
        {
            UIGame42PlayerLack lack = Add<UIGame42PlayerLack> ("UIGame42PlayerLack", parent);
            // UIGame42PlayerLack.Set tests each of these indices, 0 to 6, against the numbers the
            // seat lacks.
            GameObject[] marks = new GameObject[7];
            for (int i = 0; i < marks.Length; i++)
            {
                marks[i] = Go ("Mark" + i, lack.transform);
            }
            Set (lack, "m_Marks", marks);
            return lack;
        }

        private static UIGame42PlayerTalk Talk(Transform parent)
        {
            UIGame42PlayerTalk talk = Add<UIGame42PlayerTalk> ("UIGame42PlayerTalk", parent);
            Field<Text> (talk, "m_TalkTxt", talk.transform);
            // The bubble starts hidden until UIGame42PlayerTalk.Set shows it with text.
            talk.gameObject.SetActive (false);
            return talk;
        }
        #endregion
    }
}
