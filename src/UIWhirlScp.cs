namespace Game42
{
    internal class UIWhirlScp
    {
        /// <summary> The screen layout a seat is drawn in. </summary>
        internal enum Kind
        {
            Horizontal,
            Vertical
        }
    }
}
