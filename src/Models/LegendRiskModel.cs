/*
 * Pairs a risk type code with an observable list of legend numbers.
 */
using System.Collections.ObjectModel;

namespace BrasaNix.Models
{
	public class LegendRiskModel
	{
		public ObservableCollection<int> LegendRiskNumber { get; set; }

		public int RiskType { get; set; }
	}
}
