// Part of the Azure Mobile Apps client stand-in: the sync context that holds the local store, and
// the local store's interface.
using System;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.MobileServices.SQLiteStore;

namespace Microsoft.WindowsAzure.MobileServices.Sync
{
    public interface IMobileServiceLocalStore : IDisposable
    {
        Task InitializeAsync();
    }

    public interface IMobileServiceSyncContext
    {
        IMobileServiceLocalStore Store { get; }

        bool IsInitialized { get; }

        /// <summary>Opens the store and creates the tables defined on it.</summary>
        Task InitializeAsync(IMobileServiceLocalStore store);
    }

    internal class MobileServiceSyncContext : IMobileServiceSyncContext
    {
        public IMobileServiceLocalStore Store { get; private set; }

        public bool IsInitialized { get; private set; }

        public Task InitializeAsync(IMobileServiceLocalStore store)
        {
            if (store == null)
            {
                throw new ArgumentNullException(nameof(store));
            }
            Store = store;
            // IsInitialized turns true unless the store's task has already faulted, without
            // waiting for it to finish; the library waits for the store to finish initializing
            // before it counts as initialized.
            var initialized = store.InitializeAsync();
            if (initialized.IsFaulted)
            {
                return initialized;
            }
            IsInitialized = true;
            return initialized;
        }

        internal MobileServiceSQLiteStore SQLiteStore
        {
            get
            {
                var store = Store as MobileServiceSQLiteStore;
                if (!IsInitialized || store == null)
                {
                    throw new InvalidOperationException("SyncContext is not yet initialized.");
                }
                return store;
            }
        }
    }
}
