/*
 * Holds a title, body text and a date for a notification.
 */
using System;

namespace BrasaNix.Models
{
	public class LocalNotificationModel
	{
		public string Title { get; set; }

		public string MainBody { get; set; }

		public DateTime Date { get; set; }

		public LocalNotificationModel()
		{
		}
	}
}
