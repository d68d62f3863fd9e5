// Stand-in for Firebase (Xamarin.Firebase.Common, Iid, Messaging): FirebaseApp.InitializeApp, the
// instance id and its token (made once per device data folder, kept in `firebase.json` there; a
// deleted instance id gets a new token at its next read; a new token reaches the app's services), and the messaging service the device delivers
// push messages to (FirebaseMessagingService.Deliver, the device's `push`; nothing arrives while the token is deleted).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;

namespace Firebase
{
    public class FirebaseApp
    {
        static FirebaseApp instance;

        FirebaseApp(Context context)
        {
            ApplicationContext = context;
        }

        public Context ApplicationContext { get; }

        public static FirebaseApp Instance => instance;

        /// <summary>Firebase's auto-init: the first start makes the app's token (and announces it to its services).</summary>
        public static FirebaseApp InitializeApp(Context context)
        {
            _ = Firebase.Iid.FirebaseInstanceId.Instance.Token;
            return instance ?? (instance = new FirebaseApp(context));
        }
    }
}

namespace Firebase.Iid
{
    public class FirebaseInstanceId
    {
        static readonly StandIn.Device.JsonFileStore store = new StandIn.Device.JsonFileStore("firebase.json");
        static readonly FirebaseInstanceId instance = new FirebaseInstanceId();

        public static FirebaseInstanceId Instance => instance;

        /// <summary>The instance id, made at first use.</summary>
        public string Id => Value("id", () => Guid.NewGuid().ToString("N").Substring(0, 11));

        /// <summary>
        /// The registration token the backend sends pushes to. A token made anew reaches the app's services
        /// (OnTokenRefresh, OnNewToken) on a worker thread, as Firebase announces a new token.
        /// </summary>
        public string Token
        {
            get
            {
                var token = Value("token", () => Id + ":APA91b" + Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N"), out var made);
                if (made)
                    System.Threading.ThreadPool.QueueUserWorkItem(_ =>
                    {
                        FirebaseInstanceIdService.Refresh();
                        Firebase.Messaging.FirebaseMessagingService.DeliverNewToken(token);
                    });
                return token;
            }
        }

        /// <summary>The device holds a token (none once DeleteInstanceId took it, until the next read makes one).</summary>
        internal bool HasToken
        {
            get
            {
                lock (store)
                    return !string.IsNullOrEmpty(store.Get<string>("token", null));
            }
        }

        string Value(string key, Func<string> make) => Value(key, make, out _);

        string Value(string key, Func<string> make, out bool made)
        {
            lock (store)
            {
                var value = store.Get<string>(key, null);
                made = string.IsNullOrEmpty(value);
                if (made)
                {
                    value = make();
                    store.Set(key, value);
                }
                return value;
            }
        }

        /// <summary>Deletes the instance id and its token (a blocking call on Android).</summary>
        public void DeleteInstanceId()
        {
            lock (store)
                store.Clear();
        }
    }

    public class FirebaseInstanceIdService : Service
    {
        public virtual void OnTokenRefresh()
        {
        }

        /// <summary>A new token: the app's [Service] deriving from this class gets OnTokenRefresh.</summary>
        internal static void Refresh()
        {
            var service = Firebase.Messaging.FirebaseMessagingService.Create<FirebaseInstanceIdService>();
            if (service == null)
                return;
            service.OnCreate();
            service.OnTokenRefresh();
        }
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Service
    {
        public virtual void OnNewToken(string token)
        {
        }

        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        /// <summary>
        /// A push message reaches the app: the [Service] of the loaded assemblies that derives from this
        /// class (and takes com.google.firebase.MESSAGING_EVENT) is created and gets it in
        /// OnMessageReceived, on the caller's thread (Firebase's own worker thread on Android).
        /// False when the app has no such service. Without a token (deleted) the message is sent to no one: nothing arrives.
        /// </summary>
        public static bool Deliver(RemoteMessage message)
        {
            var service = Create();
            if (service == null)
                return false;
            if (!Firebase.Iid.FirebaseInstanceId.Instance.HasToken)
            {
                Console.Error.WriteLine("firebase: the device has no token (deleted): the message is not delivered");
                return true;
            }
            service.OnCreate();
            service.OnMessageReceived(message);
            return true;
        }

        /// <summary>A new token: the app's service gets it in OnNewToken. False when it has none.</summary>
        public static bool DeliverNewToken(string token)
        {
            var service = Create();
            if (service == null)
                return false;
            service.OnCreate();
            service.OnNewToken(token);
            return true;
        }

        static FirebaseMessagingService Create() => Create<FirebaseMessagingService>();

        internal static T Create<T>() where T : Service
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                var type = types.FirstOrDefault(t => typeof(T).IsAssignableFrom(t) && !t.IsAbstract
                    && t != typeof(T) && t.GetCustomAttribute<ServiceAttribute>() != null);
                if (type != null)
                    return (T)Activator.CreateInstance(type);
            }
            return null;
        }
    }

    public class RemoteMessage
    {
        readonly Notification notification;

        /// <summary>A message as FCM hands it over: a notification part (title and body; null for a
        /// data-only message) and the data pairs.</summary>
        public RemoteMessage(string from, string title, string body, IDictionary<string, string> data)
        {
            From = from;
            notification = title == null && body == null ? null : new Notification(title, body);
            Data = new Dictionary<string, string>(data ?? new Dictionary<string, string>());
        }

        public string From { get; }

        public IDictionary<string, string> Data { get; }

        public Notification GetNotification() => notification;

        public class Notification
        {
            public Notification(string title, string body)
            {
                Title = title;
                Body = body;
            }

            public string Title { get; }

            public string Body { get; }
        }
    }
}
