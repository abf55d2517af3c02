/*
 * Reduces MAUI's network state to an online or offline value. Only full Internet access counts as
 * online.
 */
using BrasaNix.Models.Enums;
using Microsoft.Maui.Networking;

namespace BrasaNix.Helpers
{
    public static class ConnectivityHelper
    {
        public static bool HasInternetAccess()
        {
            return Connectivity.NetworkAccess == NetworkAccess.Internet;
        }
        public static Connection CurrentConnection()
        {
            // Constrained, local-only, unknown or no access all map to Offline.
            if (!HasInternetAccess())
            {
                return Connection.Offline;
            }
            return Connection.Online;
        }
    }
}
