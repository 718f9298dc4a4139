/*
 * Holds one charity record with a name, a number, a latitude and longitude pair, and a distance.
 * All of them are set through the constructor and can be read or replaced through getter and
 * setter methods. Nothing here computes or checks any value; each is stored exactly as passed.
 */
namespace AlteDor.Utility.Classes
{
    internal class Charity
    {
        private string name;
        private string number;
        private double lat;
        private double lng;
  /// <summary>
  /// Distance is a separate stored value, so changing lat or lng through the setters does not
  /// update it.
  /// </summary>
  private double distance;

        //Constructor

        public Charity(string name, string number, double lat, double lng, double distance)
        {
            this.name = name;
            this.number = number;
            this.lat = lat;
            this.lng = lng;
            this.distance = distance;
        }
        //Setters
        public void setName(string name)
        {
            this.name = name;
        }
        public void setNumber(string number)
        {
            this.number = number;
        }
        public void setLat(double lat)
        {
            this.lat = lat;
        }
        public void setLng(double lng)
        {
            this.lng = lng;
        }
        public void setDistance(double distance)
        {
            this.distance = distance;
        }
        //getters
        public string getName()
        {
            return name;
        }
        public string getNumber()
        {
            return number;
        }
        public double getLat()
        {
            return lat;
        }
        public double getLng()
        {
            return lng;
        }
        public double getDistance()
        {
            return distance;
        }

    }
}
