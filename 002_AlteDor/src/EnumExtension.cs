namespace AlteDor
{
    /// <summary>
    /// Enumeration Extension
    /// </summary>
    public class EnumExtension
    {
        /// <summary>
        /// Has no members; it only exists as a named type.
        /// </summary>
        public EnumExtension()
        {
        }     
    }
}
