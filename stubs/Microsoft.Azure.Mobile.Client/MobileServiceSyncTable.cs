// Part of the Azure Mobile Apps client stand-in: a table of the local store (insert, update, delete)
// and its filtered query. Rows are kept in the SQLite store; a query's Where predicates become SQL.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Microsoft.WindowsAzure.MobileServices
{
    /// <summary>
    /// Unlike the library's IMobileServiceTableQuery&lt;T&gt;, which also offers OrderBy, Select,
    /// Skip, Take and ToListAsync, this stub has only Where and ToEnumerableAsync.
    /// </summary>
    public interface IMobileServiceTableQuery<T>
    {
        IMobileServiceTableQuery<T> Where(Expression<Func<T, bool>> predicate);

        Task<IEnumerable<T>> ToEnumerableAsync();
    }
}

namespace Microsoft.WindowsAzure.MobileServices.Sync
{
    /// <summary>
    /// Unlike the library's IMobileServiceSyncTable&lt;T&gt;, this stub has no PullAsync,
    /// PurgeAsync or LookupAsync, so no method here fetches rows from a server.
    /// </summary>
    public interface IMobileServiceSyncTable<T>
    {
        /// <summary>Adds the item; when its Id is null a new Guid string is given to it first.</summary>
        Task InsertAsync(T instance);

        /// <summary>Writes the item over the row with its Id.</summary>
        Task UpdateAsync(T instance);

        /// <summary>Removes the row with the item's Id.</summary>
        Task DeleteAsync(T instance);

        IMobileServiceTableQuery<T> Where(Expression<Func<T, bool>> predicate);

        Task<IEnumerable<T>> ToEnumerableAsync();
    }

    internal class MobileServiceSyncTable<T> : IMobileServiceSyncTable<T>
    {
        private readonly MobileServiceSyncContext context;

        public MobileServiceSyncTable(MobileServiceSyncContext context)
        {
            this.context = context;
        }

        public Task InsertAsync(T instance)
        {
            return Run(() => context.SQLiteStore.Insert(instance));
        }

        public Task UpdateAsync(T instance)
        {
            return Run(() => context.SQLiteStore.Update(instance));
        }

        public Task DeleteAsync(T instance)
        {
            return Run(() => context.SQLiteStore.Delete(instance));
        }

        public IMobileServiceTableQuery<T> Where(Expression<Func<T, bool>> predicate)
        {
            return new MobileServiceTableQuery<T>(context, new List<Expression<Func<T, bool>>>()).Where(predicate);
        }

        public Task<IEnumerable<T>> ToEnumerableAsync()
        {
            return new MobileServiceTableQuery<T>(context, new List<Expression<Func<T, bool>>>()).ToEnumerableAsync();
        }

        internal static Task Run(Action action)
        {
            try
            {
                action();
                return Task.FromResult(true);
            }
            catch (Exception e)
            {
                var failed = new TaskCompletionSource<bool>();
                failed.SetException(e);
                return failed.Task;
            }
        }
    }

    internal class MobileServiceTableQuery<T> : IMobileServiceTableQuery<T>
    {
        private readonly MobileServiceSyncContext context;
        private readonly List<Expression<Func<T, bool>>> predicates;

        public MobileServiceTableQuery(MobileServiceSyncContext context, List<Expression<Func<T, bool>>> predicates)
        {
            this.context = context;
            this.predicates = predicates;
        }

        public IMobileServiceTableQuery<T> Where(Expression<Func<T, bool>> predicate)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException(nameof(predicate));
            }
            var all = new List<Expression<Func<T, bool>>>(predicates);
            all.Add(predicate);
            return new MobileServiceTableQuery<T>(context, all);
        }

        public Task<IEnumerable<T>> ToEnumerableAsync()
        {
            try
            {
                return Task.FromResult<IEnumerable<T>>(context.SQLiteStore.Read(predicates));
            }
            catch (Exception e)
            {
                var failed = new TaskCompletionSource<IEnumerable<T>>();
                failed.SetException(e);
                return failed.Task;
            }
        }
    }
}
