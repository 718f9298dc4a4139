namespace AlteDor
{
    /// <summary>
    /// Enumeration Extension
    /// </summary>
    public class EnumExtention
    {
        /// <summary>
        /// Has no members; it only exists as a named type.
        /// </summary>
        public EnumExtention()
        {
        }     
    }
}
