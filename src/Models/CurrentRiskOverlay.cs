/*
 * Holds risk values with preset defaults and gathers three of the indices into one list.
 */
using System;
using System.Collections.Generic;

namespace BrasaNix.Models
{
    public class CurrentRiskOverlay
    {
        public CurrentRiskOverlay()
        {
            Index = new List<int>();
            // Property initializers run before this body, so Index becomes [0, 1, 0] (fwi, grass,
            // combustible); the ints are copied, so setting those properties later leaves the list
            // unchanged.
            Index.Add(fwiIndex);
            Index.Add(grassIndex);
            Index.Add(combustibleIndex);
        }

        public System.DateTime date { get; set; } = new System.DateTime(2020, 12, 21, 9, 58, 44);

        public System.DateTime issuedDate { get; set; } = System.DateTime.Now;

        public int fwiIndex { get; set; }

        public int combustibleIndex { get; set; }

        public int grassIndex { get; set; } = 1;

        public int riskIndex { get; set; }

        public string riskMessage { get; set; } = "Aktuell risk:";

        public List<int> Index { get; set; }
    }
}
