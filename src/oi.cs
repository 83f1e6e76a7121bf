using System.Globalization;
using DG.Tweening;
using UnityEngine.UI;

namespace Game42
{
    internal static class oi
    {
        internal static void hel(Text txt, string str, int fontSize)
        {
            txt.text = str;
            txt.fontSize = fontSize;
        }

        /// <param name="comma"> true : with thousands commas </param>
        internal static void hek(Text txt, long num, bool comma, int fontSize)
        {
            hel (txt, num.ToString (comma ? "#,0" : "0", CultureInfo.InvariantCulture), fontSize);
        }

        /// <summary> Counts the shown number from one value to the other over one second. </summary>
        internal static Tweener hen(Text txt, long from, long to, bool comma)
        {
            return DOTween.To (() => 0f, x => hek (txt, from + (long)((to - from) * (double)x), comma, txt.fontSize), 1f, 1f);
        }
    }
}
