/*
 * Named latitude and longitude pair that is sent inside a push registration.
 */
namespace BrasaNix.Models 
{
    public class PushCoordinates 
    {

        public PushCoordinates()
        {
        }

        public string Title { get; set; }

        public double Lat { get; set; }

        public double Lon { get; set; }
    } 
}
