using AlteDor.Utility.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(AlteDor.Droid.Utility.Implementation.YaghoutImplement))]
namespace AlteDor.Droid.Utility.Implementation
{
    /// <summary>
    /// The session of the bank's web service: get gives { SessionID, CustomerCode }, reset ends the session and drops
    /// the customer's cached deposits.
    /// </summary>
    class YaghoutImplement : IYaghout
    {
        public string[] get()
        {
            return new[] { YaghutWebservice.SessionID, YaghutWebservice.CustomerCode };
        }

        public void reset()
        {
            YaghutWebservice.SessionID = string.Empty;
            YaghutWebservice.CustomerCode = string.Empty;
            App.hDeposit.Items = new System.Collections.Generic.List<HDeposit>();
        }
    }
}
