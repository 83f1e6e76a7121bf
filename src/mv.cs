using System.Globalization;

namespace Game42
{
    internal static class mv
    {
        /// <summary> A chip amount with thousands commas; a negative amount keeps its minus sign. </summary>
        internal static string bdq(long chips)
        {
            return chips.ToString ("#,0", CultureInfo.InvariantCulture);
        }
    }
}
