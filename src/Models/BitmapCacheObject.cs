/*
 * Realm-persisted record pairing a byte payload with a URL, an id and an update timestamp, with
 * change notifications turned off on each property.
 */
using System;

using Realms;


namespace BrasaNix.Models
{
    public class BitmapCacheObject : RealmObject
    {
        [PropertyChanged.DoNotNotify]
        public string Id { get; set; } = "";

        [PropertyChanged.DoNotNotify]
        public string Url { get; set; }

        [PropertyChanged.DoNotNotify]
        public DateTimeOffset Updated { get; set; }

        [PropertyChanged.DoNotNotify]
        public byte[] Data { get; set; }
    }
}
