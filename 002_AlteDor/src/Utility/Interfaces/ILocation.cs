namespace AlteDor.Utility.Interfaces
{
    /// <summary>
    /// A application wide interface for requesting current location
    /// </summary>
    public interface ILocation
    {
        /// <summary>
        /// Requesting for current location
        /// </summary>
        /// <returns>Return array of double with latitude in 0 index and longitude in 1 index</returns>
        double[] request();
    }
}
