/*
 * Holds one IPlace, exposed as Favorite, for attaching a place to a pin.
 */
namespace BrasaNix.Models
{
    public class FavoriteMapPin
    {
        public IPlace Favorite { get; set; }
    }
}
