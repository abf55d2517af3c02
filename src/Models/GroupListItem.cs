/*
 * A list that also carries an arbitrary group key; the second constructor copies the given items
 * in.
 */
using System.Collections.Generic;

namespace BrasaNix.Models
{
	public class GroupListItem<TItem> : List<TItem>
	{
		public GroupListItem()
		{
		}

		public GroupListItem(object groupKey, List<TItem> items) : base(items)
		{
			GroupKey = groupKey;
		}

		public object GroupKey { get; set; }
	}
}
