/*
 * Pairs the chosen map layer with the date it is shown for.
 */
using BrasaNix.Models.Enums;
using System;

namespace BrasaNix.Models
{
    public class SelectedLayerModel
    {
        public MapLayer ActiveLayer { get; set; }
        public DateTime Date { get; set; }
    }
}
