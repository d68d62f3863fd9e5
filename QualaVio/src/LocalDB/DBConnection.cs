/*
 * Keeps an offline SQLite store, synced through an Azure Mobile Services client, for
 * notifications, checked tabs and selected task names. A single shared instance defines the
 * tables, initializes the sync context and then takes one sync table per type. Every other method
 * reads or writes through those handles. The Add methods are upserts keyed on tab name plus
 * appointment id, and notifications can be deleted by row, by Id or all at once.
 */
using QualaVio.LocalDB.Tables;
using Microsoft.WindowsAzure.MobileServices;
using Microsoft.WindowsAzure.MobileServices.SQLiteStore;
using Microsoft.WindowsAzure.MobileServices.Sync;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace QualaVio.LocalDB
{
    public class DBConnection
    {
        /// <summary>
        /// Built during type initialization, so the blocking setup in the constructor runs the
        /// first time DBConnection is touched.
        /// </summary>
        private static DBConnection defaultInstance = new DBConnection();
        private MobileServiceClient client;

        private IMobileServiceSyncTable<NotificationTable> notificationTable;
        private IMobileServiceSyncTable<CheckedTabs_Table> _checkedtabsTable;
        private IMobileServiceSyncTable<SelectedTaskName> selectedTaskNames;

        const string offlineDbPath = @"QualaVioApp.db";


        public DBConnection()
        {
            this.client = new MobileServiceClient("https://devapi.example");

            var store = new MobileServiceSQLiteStore(offlineDbPath);

            // Every table must be defined before InitializeAsync is called below.
            store.DefineTable<CheckedTabs_Table>();
            store.DefineTable<NotificationTable>();
            store.DefineTable<SelectedTaskName>();

            //Initializes the SyncContext using the default IMobileServiceSyncHandler
            Task.Run(() => this.client.SyncContext.InitializeAsync(store)).GetAwaiter().GetResult();

            // The sync tables are taken only after initialization has been run on a pool thread
            // and waited on, so the constructor returns with a ready store.
            this.notificationTable = client.GetSyncTable<NotificationTable>();
            this._checkedtabsTable = client.GetSyncTable<CheckedTabs_Table>();
            this.selectedTaskNames = client.GetSyncTable<SelectedTaskName>();

        }

        public static DBConnection DefaultManager
        {
            get { return defaultInstance; }
            private set { defaultInstance = value; }
        }

        public MobileServiceClient CurrentClient
        {
            get { return client; }
        }

        public bool IsOfflineEnabled
        {
            // Checks only the checked-tabs handle, which the constructor assigns.
            get { return this._checkedtabsTable != null; }
        }

        #region INSERT DATA
        /// <summary>
        /// A null Id marks a new row to insert; any other Id is sent as an update to that row.
        /// </summary>
        public void InsertNotification(NotificationTable item)
        {
            if (item.Id == null)
            {
                this.notificationTable.InsertAsync(item);
            }
            else
            {
                this.notificationTable.UpdateAsync(item);
            }
        }

        /// <summary>
        /// Upsert keyed on TabName plus AppointmentId. Example: a stored row with Id "r1", TabName
        /// "Audit" and AppointmentId "42" makes a new task with the same two values take Id "r1",
        /// so the update overwrites r1 instead of adding a row.
        /// </summary>
        public async Task AddYesNoTask(SelectedTaskName task)
        {
            var results = await selectedTaskNames.Where(YesNoTask => YesNoTask.TabName == $"{task.TabName}" && YesNoTask.AppointmentId == task.AppointmentId).ToEnumerableAsync();

            if (!results.Any())
            {
                await selectedTaskNames.InsertAsync(task);
            }
            else
            {
                task.Id = results.ToList()[0].Id;
                await selectedTaskNames.UpdateAsync(task);
            }
        }

        /// <summary>
        /// Same upsert as AddYesNoTask; when several rows match, only the first is overwritten.
        /// </summary>
        public async Task AddCheckedTabs(CheckedTabs_Table checkedTabs_)
        {
            var results = await _checkedtabsTable.Where(args => args.AppointmentId == $"{checkedTabs_.AppointmentId}" && args.TabName == checkedTabs_.TabName).ToEnumerableAsync();

            if (!results.Any())
            {
                await _checkedtabsTable.InsertAsync(checkedTabs_);
            }
            else
            {
                checkedTabs_.Id = results.ToList()[0].Id;
                await _checkedtabsTable.UpdateAsync(checkedTabs_);
            }
        }

        #endregion

        #region GET DATA
        /// <summary>
        /// Yields all rows for the appointment, an empty collection when none match, and null if
        /// the query throws.
        /// </summary>
        public async Task<ObservableCollection<CheckedTabs_Table>> GetCheckedTabs(string aptID)
        {
            try
            {

                return new ObservableCollection<CheckedTabs_Table>(await _checkedtabsTable.Where(args => args.AppointmentId == $"{aptID}").ToEnumerableAsync());
            }
            catch (MobileServiceInvalidOperationException e)
            {

            }
            catch (Exception e)
            {

            }

            return null;
        }


        /// <summary>
        /// Only rows whose FlagRead is exactly "UnRead" are returned; null if the query throws.
        /// </summary>
        public async Task<ObservableCollection<NotificationTable>> GetNotificationAsync()
        {
            try
            {
                var items = await notificationTable.Where(NotificationTable => NotificationTable.FlagRead == "UnRead").ToEnumerableAsync();
                return new ObservableCollection<NotificationTable>(items);
            }
            catch (MobileServiceInvalidOperationException e)
            {

            }
            catch (Exception e)
            {
            }
            return null;
        }
        #endregion

        #region DELETE DATA

        public async Task DeleteAllNotifications(NotificationTable item)
        {
            await notificationTable.DeleteAsync(item);
        }

        /// <summary>
        /// Loads every row with a non-null Id and deletes them one at a time.
        /// </summary>
        public async Task DeleteAllNotifications()
        {
            var items = await notificationTable.Where(NotificationTable => NotificationTable.Id != null).ToEnumerableAsync();
            foreach (var item in items)
            {
                await notificationTable.DeleteAsync(item);
            }
        }

        /// <summary>
        /// Needs at least one row with that Id, since indexing an empty list throws.
        /// </summary>
        public async Task DeleteSingleNotifications(string delID)
        {
            var matches = await notificationTable.Where(NotificationTable => NotificationTable.Id == $"{delID}").ToEnumerableAsync();
            await notificationTable.DeleteAsync(matches.ToList()[0]);
        }

        #endregion
    }
}
