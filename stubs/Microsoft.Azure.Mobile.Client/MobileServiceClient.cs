// Stands in for the Azure Mobile Apps client (Microsoft.Azure.Mobile.Client and its SQLiteStore),
// which is not served here. Only the offline part that QualaVio's LocalDB/DBConnection.cs uses is
// written: a client whose sync context holds a local SQLite store, and sync tables with insert,
// update, delete and filtered queries. There is no server: nothing is pulled or pushed.
using System;
using Microsoft.WindowsAzure.MobileServices.Sync;

namespace Microsoft.WindowsAzure.MobileServices
{
    public class MobileServiceClient
    {
        public MobileServiceClient(string mobileAppUri)
        {
            MobileAppUri = new Uri(mobileAppUri);
            SyncContext = new MobileServiceSyncContext();
        }

        public Uri MobileAppUri { get; private set; }

        public IMobileServiceSyncContext SyncContext { get; private set; }

        /// <summary>A table of the local store, named after T; usable once SyncContext is initialized.</summary>
        public IMobileServiceSyncTable<T> GetSyncTable<T>()
        {
            return new MobileServiceSyncTable<T>((MobileServiceSyncContext)SyncContext);
        }
    }

    public class MobileServiceInvalidOperationException : InvalidOperationException
    {
        public MobileServiceInvalidOperationException(string message)
            : base(message)
        {
        }

        public MobileServiceInvalidOperationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
