namespace Pine.Util
{
    public class StaticFunction
    {
        /// <summary>
        /// A colour channel of 0 to 255 as Unity's 0 to 1.
        /// </summary>
        public static float GetValueColor(int value)
        {
            return value / 255f;
        }
    }
}
