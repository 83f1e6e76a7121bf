namespace Game42
{
    internal static class Game42TimeHelper
    {
        /// <summary> The server's times are in milliseconds. </summary>
        internal static float ToSeconds(int milliseconds)
        {
            return milliseconds / 1000f;
        }
    }
}
