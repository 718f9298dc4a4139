namespace AlteDor.Utility.Interfaces
{
    /// <summary>
    /// Application wide interface for calling to a number from device
    /// </summary>
    public interface IOpenCall
    {
        /// <summary>
        /// Call a number from device
        /// </summary>
        /// <param name="number">The number to call</param>
        void call(string number);
    }
}
