namespace BrasaNix.Models
{
    /// <summary>
    /// A place the user has saved, along with its alert settings.
    /// </summary>
    public interface IFavorite : IPlace
    {
        // Is the location a star favorite. True or false
        public bool IsStar { get; set; }

        // Should the location send out a risk update alert.
        public bool IsPushActive { get; set; }

    }
}
