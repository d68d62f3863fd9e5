/*
 * Android launcher activity for QualaVio: it sets up Xamarin.Forms and its plugins, registers the
 * Android dependency services, starts analytics and crash reporting, asks for runtime permissions,
 * and routes notification extras to the right Forms page. The nested InactivityHandler puts a PIN
 * page over the Detail page of the shown MasterDetailPage; OnPause starts it, and OnStop,
 * OnDestroy and OnResume stop it. OnActivityResult takes camera and gallery images, reads their
 * EXIF rotation, and passes them to HandleBitmap. HandleBitmap rotates the image, compresses it to
 * JPEG, saves it under the app's pictures folder and sends the bytes to Forms through
 * MessagingCenter as "ImageSelected".
 */
using System;
using System.IO;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Media;
using AndroidX.Core.App;
using Android.Content.PM;
using Android.Provider;
using Android.Database;
using System.Threading.Tasks;
using AndroidX.Core.Content;
using Plugin.CurrentActivity;
using QualaVio.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using QualaVio.Droid.Dependency;
using System.Linq;
using Firebase.Iid;
using Firebase.Messaging;
using Microsoft.AppCenter;
using System.Timers;
using Android.Locations;
using Segment;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using QualaVio.Views.Home;
using QualaVio.Views.Home.Reminders;
using QualaVio.Views.Messages;
using Syncfusion.Licensing;
using QualaVio.Droid.Location;
using Android.Gms.Location;
using Android.Gms.Common.Apis;
using Android;
using Android.Net;
using Application = Android.App.Application;
using Xamarin.Essentials;

namespace QualaVio.Droid
{
	[Activity(Label = "QualaVio", Icon = "@mipmap/app_icon", Theme = "@style/MainTheme", ScreenOrientation = ScreenOrientation.Portrait, MainLauncher = true, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class MainActivity : FormsAppCompatActivity
	{
		/// <summary>
		/// Notification target read from intent extras; only an exact "Messages", "Reminders" or
		/// "TodayShift" leads to navigation.
		/// </summary>
		string notificationType = "";

		/// <summary>
		/// Shared static lock state: one timer reference used by all calls, and
		/// PinAuthPage.isLocked, which keeps the PIN page from being pushed twice.
		/// </summary>
		public static class InactivityHandler
		{
			private static System.Timers.Timer inactivityTimer;

			public static PackageManager PackageManager { get; private set; }

			/// <summary>
			/// Each call makes a new one-minute timer and overwrites the reference, so Stop only
			/// reaches the latest timer.
			/// </summary>
			public static void Start(Activity activity)
			{
				inactivityTimer = new System.Timers.Timer();
				inactivityTimer.Interval = new TimeSpan(0, 1, 0).TotalMilliseconds;
				// Runs on every one-minute tick of the timer while it stays enabled. Unlike the
				// immediate check below, it does not look at LockPassword.
				inactivityTimer.Elapsed += (sender, e) =>
				{
					Console.WriteLine("App will enter foreground or user is in-active");
					// Any failure is swallowed, for example a null from Shown or a Detail that is
					// not a NavigationPage, so no lock is applied.
					try
					{
						if (QualaVio.Views.LockScreen.PinAuthPage.isLocked == false)
						{
							// Locks over the Detail of the MasterDetailPage shown (see Shown); with
							// none shown (login, the start-up PIN page) nothing is locked.
							MasterDetailPage MainMasterDetailPage = Shown();
							NavigationPage navigationPage = (NavigationPage)MainMasterDetailPage.Detail;
							navigationPage.Navigation.PushAsync(new QualaVio.Views.LockScreen.PinAuthPage());
							Views.LockScreen.PinAuthPage.isLocked = true;
						}
					}
					catch (System.Exception)
					{
					}
				};
				PackageManager packageManager = PackageManager;
				inactivityTimer.Enabled = true;
				if (inactivityTimer.Enabled == true)
				{
					try
					{
						// The lock is pushed at once, with no wait for the timer, but only when a
						// PIN has been set, that is, when LockPassword is not an empty string.
						if (QualaVio.Utils.Settings.LockPassword.Equals("") == false)
						{
							if (QualaVio.Views.LockScreen.PinAuthPage.isLocked == false)
							{
								MasterDetailPage MainMasterDetailPage = Shown();
								NavigationPage navigationPage = (NavigationPage)MainMasterDetailPage.Detail;
								navigationPage.Navigation.PushAsync(new QualaVio.Views.LockScreen.PinAuthPage());
								Views.LockScreen.PinAuthPage.isLocked = true;
							}
						}
					}
					catch (System.Exception)
					{
					}
				}
			}

			/// <summary>
			/// The MasterDetailPage on screen: the root, or the one pushed over a NavigationPage root
			/// (as a Messages notification leaves it); null for any other shape.
			/// </summary>
			public static MasterDetailPage Shown()
			{
				Page root = Xamarin.Forms.Application.Current.MainPage;
				return root as MasterDetailPage ?? (root as NavigationPage)?.CurrentPage as MasterDetailPage;
			}

			/// <summary>
			/// Safe to call before any Start; it does nothing while no timer exists.
			/// </summary>
			public static void Stop()
			{
				if (inactivityTimer != null)
				{
					inactivityTimer.Enabled = false;
					inactivityTimer.Stop();
				}
			}
		}
		protected override void OnCreate(Bundle savedInstanceState)
		{
			QualaVio.Views.Home.profileHome.firstTime = true;

			// Forms needs these layout resources set before base.OnCreate inflates the activity.
			FormsAppCompatActivity.TabLayoutResource = Resource.Layout.Tabbar;
			FormsAppCompatActivity.ToolbarResource = Resource.Layout.Toolbar;
			SetTheme(Resource.Style.MainTheme);

			base.OnCreate(savedInstanceState);

			if (Intent.Extras != null)
			{
				foreach (var key in Intent.Extras.KeySet())
				{
					var value = Intent.Extras.GetString(key);

					Log.Debug("MainActivity", "Key: {0} Value: {1}", key, value);
				}
			}

			// The plugins and Forms must be set up before LoadApplication below creates the Forms
			// App.
			CrossCurrentActivity.Current.Init(this, savedInstanceState);
			Xamarin.Essentials.Platform.Init(this, savedInstanceState);
			global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
			Xamarin.Forms.FormsMaterial.Init(this, savedInstanceState);
			SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");

			// Kept static so the background tasks in OnActivityResult and SavePictureToDisk can
			// find the external pictures folder.
			ActivityContext = this;

			DependencyService.Register<FileStore>();
			DependencyService.Register<Dependency.Share>();
			DependencyService.Register<IRateNotes>();
			DependencyService.Register<AppVersionProvider>();
			DependencyService.Register<NotificationBadge>();
			DependencyService.Register<SaveAndroid>();
			DependencyService.Register<FetchLocationAndroid>();
			DependencyService.Register<NotificationManageAndr>();
			DependencyService.Register<CameraAndroid>();

			var builder = new global::Android.OS.StrictMode.VmPolicy.Builder();
			global::Android.OS.StrictMode.SetVmPolicy(builder.Build());

			//Segment analytics integration
			var segmentConfig = new Segment.Config().SetAsync(true);
			Segment.Analytics.Initialize("YOUR_SEGMENT_WRITE_KEY", segmentConfig);

			fusedLocationProviderClient = LocationServices.GetFusedLocationProviderClient(this);

			// Initialize app center
			AppCenter.Start("YOUR_APPCENTER_APP_SECRET",
				typeof(Microsoft.AppCenter.Analytics.Analytics),
				typeof(Crashes));

			// After this, Application.Current.MainPage exists, which the notification routing
			// below depends on.
			LoadApplication(new App());
			Firebase.FirebaseApp.InitializeApp(this);

			// Coarse location and storage are always requested. Microphone is added only if not
			// yet granted, and camera only if not granted and no rationale is due.
			var pendingPermissions = new System.Collections.Generic.List<string> { Android.Manifest.Permission.AccessCoarseLocation };

			locationRequest = new LocationRequest()
				.SetPriority(LocationRequest.PriorityHighAccuracy)
				.SetInterval(10000)
				.SetFastestInterval(5000);

			locationCallback = new FetchLocationCallBack(this);

			pendingPermissions.Add(Android.Manifest.Permission.WriteExternalStorage);

			//for audio recording 
			if (ContextCompat.CheckSelfPermission(Android.App.Application.Context, Android.Manifest.Permission.RecordAudio) != Permission.Granted)
			{
				pendingPermissions.Add(Android.Manifest.Permission.RecordAudio);
			}

			// Async void and not awaited: the location-settings check runs while OnCreate goes on.
			getLocationPermission();

			if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.Camera) != Permission.Granted)
			{
				if (!ActivityCompat.ShouldShowRequestPermissionRationale(this, Android.Manifest.Permission.Camera))
				{
					pendingPermissions.Add(Android.Manifest.Permission.Camera);
				}
			}

			ActivityCompat.RequestPermissions(this, pendingPermissions.ToArray(), REQUEST_LOCATION);

			try
			{
				if (Intent.Extras != null)
				{
					// Every extra is scanned, and the last value containing one of the three words
					// wins.
					foreach (var key in Intent.Extras.KeySet())
					{
						var value = Intent.Extras.GetString(key);
						if (value != null)
						{
							if (value.Contains("Messages"))
							{
								notificationType = value;
							}
							else if (value.Contains("Reminders"))
							{
								notificationType = value;
							}
							else if (value.Contains("TodayShift"))
							{
								notificationType = value;
							}
						}
						Log.Debug("MainActivity", "Key: {0} Value: {1}", key, value);
					}

					NavigationPage page = Xamarin.Forms.Application.Current.MainPage as NavigationPage;
					if (page != null)
					{
						// Equals is exact, so a value that only contains "Messages" (such as
						// "NewMessages") is stored but opens nothing. The page is pushed only if
						// the root is a NavigationPage.
						if (notificationType.Equals("Messages"))
						{
							page.Navigation.PushAsync(new Messages_Forms(true));
						}
						else if (notificationType.Equals("Reminders"))
						{
							page.Navigation.PushAsync(new Reminder_Home(true));
						}
						else if (notificationType.Equals("TodayShift"))
						{
							// Opens the shifts for today's date in yyyy-MM-dd form.
							page.Navigation.PushAsync(new Date_Shifts(DateTime.Now.ToString("yyyy-MM-dd"), true));
						}
					}
				}
			}
			catch (Exception)
			{
			}



		}


		protected override void OnNewIntent(Intent intent)
		{

			try
			{
				// Handles notification taps that reach the running activity; any failure is
				// ignored.
				CreateNotificationFromIntent(intent);
			}
			catch (Exception exception)
			{
			}
		}

		/// <summary>
		/// Takes the notificationType from the extras of the new intent. Only
		/// "Messages" acts: it replaces the root with messages and pushes the profile home over it.
		/// </summary>
		private void CreateNotificationFromIntent(Intent intent)
		{
			try
			{
				if (intent?.Extras != null)
				{
					// Cleared first so that a type from an earlier intent does not carry over into
					// this one.
					notificationType = "";
					foreach (var key in intent.Extras.KeySet())
					{
						var value = intent.Extras.GetString(key);
						if (value != null && (value.Contains("Messages") || value.Contains("Reminders") || value.Contains("TodayShift")))
						{
							notificationType = value;
						}
					}
					if (notificationType.Equals("Messages"))
					{
						Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new Messages_Forms());
						// Pushed without animation over the new messages root, so profileHome
						// shows and Back returns to messages. This is the NavigationPage shape
						// that InactivityHandler.Shown accepts.
						Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new QualaVio.Views.Home.profileHome(), false);
					}
					else if (notificationType.Equals("Reminders"))
					{
					}
					else if (notificationType.Equals("TodayShift"))
					{
					}
				}
			}
			catch (Exception exception)
			{
			}

		}

		/// <summary>
		/// Asks Play Services whether device location settings meet a balanced-power request (60 s
		/// interval, 50 s fastest). If they need a change, the system dialog opens, and its result
		/// comes back to OnActivityResult as code 701.
		/// </summary>
		public async void getLocationPermission()
		{
			long UPDATE_INTERVAL = 60000;
			long FASTEST_INTERVAL = 50000;
			try
			{
				GoogleApiClient googleApiClient = new GoogleApiClient.Builder(this).AddApi(LocationServices.API).Build();
				googleApiClient.Connect();

				LocationRequest locationRequest = LocationRequest.Create().SetPriority(LocationRequest.PriorityBalancedPowerAccuracy).SetInterval(UPDATE_INTERVAL).SetFastestInterval(FASTEST_INTERVAL);
				LocationSettingsRequest.Builder builder = new LocationSettingsRequest.Builder().AddLocationRequest(locationRequest);
				builder.SetAlwaysShow(false);

				var result = await LocationServices.SettingsApi.CheckLocationSettingsAsync(googleApiClient, builder.Build());
				if (result.Status.StatusCode == Android.Gms.Location.LocationSettingsStatusCodes.ResolutionRequired)
					result.Status.StartResolutionForResult(this, 701);
			}
			catch (Exception e) { }
		}

		protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			try
			{
				base.OnActivityResult(requestCode, resultCode, data);

				switch (requestCode)
				{
					// Request code 0: the camera result. The photo is expected at <pictures
					// dir>/<ImageIdToSave>.JPEG, because the enum ToString gives the name "JPEG",
					// so id "abc" becomes "abc.JPEG". The work runs off the UI thread.
					case 0:
						if (resultCode == Result.Ok)
						{
							Task.Run(() =>
							{
								if (App.ImageIdToSave != null)
								{
									var mediaStorageDir = ActivityContext.GetExternalFilesDir(Android.OS.Environment.DirectoryPictures);
									string imagePath = System.IO.Path.Combine(mediaStorageDir.AbsolutePath, App.ImageIdToSave + "." + FileFormat_Enum.JPEG.ToString());
									if (File.Exists(imagePath))
									{

										Java.IO.File newFile = new Java.IO.File(mediaStorageDir, App.ImageIdToSave + "." + FileFormat_Enum.JPEG.ToString());

										var imgUri = Android.Net.Uri.FromFile(newFile);

										var exif = new ExifInterface(imagePath);
										int rotationAngle = GetRotation(exif);
										string imgeName = App.ImageIdToSave + "." + FileFormat_Enum.JPEG.ToString();
										// Rotates the image and rewrites the same file name, so
										// the saved photo ends up upright.
										HandleBitmap(imgUri, rotationAngle, imgeName);
									}
								}
							});
						}
						break;

					case REQUEST_LOCATION:
						break;


					case 701:
						if (resultCode != Result.Ok)
						{
							if (resultCode == Result.Canceled)
							{
								// Declining the dialog shows a toast and asks again, so the prompt
								// comes back each time the user cancels.
								Toast.MakeText(this, "Please turn on your device location.", ToastLength.Short).Show();
								getLocationPermission();
							}
						}
						break;
				}

				// Request code 1 with a content URI is a gallery pick. The URI is turned into a
				// file path only so EXIF rotation can be read, and the image is stored as
				// <ImageIdToSave>.JPEG.
				if (requestCode == REQUEST_LOCATION && resultCode == Result.Ok && data.Data != null)
				{
					Android.Net.Uri uri = data.Data;

					string imageId = null;
					if (App.ImageIdToSave != null)
					{
						imageId = App.ImageIdToSave + "." + FileFormat_Enum.JPEG.ToString();

						var filePath = GetPathToImage(uri);
						var exif = new ExifInterface(filePath);
						int rotationAngle = GetRotation(exif);
						HandleBitmap(uri, rotationAngle, imageId);
					}

				}

			}
			catch (Exception e)
			{
				Console.WriteLine(e.GetBaseException());
			}
		}

		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
		{
			// Passes results to Xamarin.Essentials so its pending permission requests complete.
			Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
		}

		protected override void OnPause()
		{
			try
			{
				// Any failure here skips the lock without a crash, for example no MasterDetailPage
				// or a page with a null Title. base.OnPause still runs afterwards.
				MasterDetailPage MainMasterDetailPage = InactivityHandler.Shown();
				NavigationPage navigationPage = (NavigationPage)MainMasterDetailPage.Detail;
				// These four titled pages never start the inactivity lock when the app is paused.
				if (navigationPage.CurrentPage.Title.Equals("Digital Signature"))
				{

				}
				else if (navigationPage.CurrentPage.Title.Equals("Physical Signature"))
				{

				}
				else if (navigationPage.CurrentPage.Title.Equals("Shift Summaries"))
				{

				}
				else if (navigationPage.CurrentPage.Title.Equals("Tags"))
				{

				}
				else
				{
					InactivityHandler.Start(this);
				}
				Console.WriteLine("On Pause Called");

			}

			catch (Exception E)
			{

			}

			base.OnPause();
		}

		protected override void OnStop()
		{
			// Stopping the timer here means no ticks fire while the activity is fully hidden.
			InactivityHandler.Stop();

			Console.WriteLine("On Stop Called");
			base.OnStop();
		}


		protected override void OnDestroy()
		{
			// Reset so the next OnCreate starts profileHome in its first-time state again.
			QualaVio.Views.Home.profileHome.firstTime = true;

			InactivityHandler.Stop();

			Console.WriteLine("On Destroyed Called");
			base.OnDestroy();
		}


		protected override void OnResume()
		{
			try
			{
				// Coming back stops the timer, so its one-minute tick only fires while the
				// activity stays paused but not stopped. Any PIN page already pushed in Start
				// stays on screen.
				InactivityHandler.Stop();
				Console.WriteLine("On Resume Called");
				base.OnResume();
			}
			catch (Exception exc)
			{
				Log.Debug("QualaVio OnResume", exc.Message);
			}
		}

		protected override void OnRestart()
		{
			Console.WriteLine("On Restart Called");
			base.OnRestart();
		}

		/// <summary>
		/// Two lookups. The first row's column 0 holds an id such as "image:1234", and the text
		/// after the last ':' gives "1234". Then the MediaStore images table is queried by that
		/// _ID, and its Data column gives the file path. Returns null if the second query gives no
		/// cursor.
		/// </summary>
		private String GetPathToImage(Android.Net.Uri uri)
		{
			String path = "";
			using (ICursor cursor = ContentResolver.Query(uri, null, null, null, null))
			{
				cursor.MoveToFirst();
				string documentId = cursor.GetString(0);
				path = documentId.Substring(documentId.LastIndexOf(":") + 1);
			}

			String selection = MediaStore.Images.Media.InterfaceConsts.Id + " =? ";
			using (ICursor cursor = ContentResolver.Query(MediaStore.Images.Media.ExternalContentUri, null, selection, new string[] { path }, null))
			{
				if (cursor == null) return null;
				int columnIndex = cursor.GetColumnIndexOrThrow(MediaStore.Images.Media.InterfaceConsts.Data);
				cursor.MoveToFirst();
				return cursor.GetString(columnIndex);
			}
		}
		/// <summary>
		/// Rotates by a multiple of 90 degrees taken from EXIF (0 leaves an identity matrix).
		/// CreateBitmap swaps width and height for 90 and 270. Output is JPEG at quality 50, saved
		/// only when imageId is non-empty. The bytes are always sent if the bitmap loaded, and
		/// errors are only logged.
		/// </summary>
		public async Task HandleBitmap(Android.Net.Uri uri, int orientation, string imageId)
		{
			try
			{
				Bitmap bitmap = MediaStore.Images.Media.GetBitmap(ContentResolver, uri);
				Bitmap rotatedBitmap = null;

				if (bitmap != null)
				{
					Matrix matrix = new Matrix();
					if (orientation != 0)
					{
						matrix.PreRotate(orientation);
					}

					Console.WriteLine("About to rotate");
					rotatedBitmap = Bitmap.CreateBitmap(bitmap, 0, 0,
						bitmap.Width, bitmap.Height, matrix, true);

					MemoryStream stream = new MemoryStream();

					Console.WriteLine("About to compress");
					rotatedBitmap.Compress(Bitmap.CompressFormat.Jpeg, 50, stream);

					Console.WriteLine("About to convert to byte array");
					byte[] bitmapData = stream.ToArray();

					Console.WriteLine("About to send Image back to UI");

					if (imageId != null && imageId != "")
					{
						SavePictureToDisk(rotatedBitmap, imageId);
					}


					MessagingCenter.Send<byte[]>(bitmapData, "ImageSelected");
				}
			}
			catch (Exception exc)
			{
				Console.WriteLine(exc);
			}
		}

		/// <summary>
		/// Writes on a background task to the app's external pictures folder, with the name taken
		/// as given.
		/// </summary>
		public void SavePictureToDisk(Bitmap source, string imageName)
		{
			try
			{
				Task.Run(() =>
				{
					var mediaStorageDir = ActivityContext.GetExternalFilesDir(Android.OS.Environment.DirectoryPictures);
					string imagePath = System.IO.Path.Combine(mediaStorageDir.AbsolutePath, imageName);

					// The old file is deleted first because FileMode.OpenOrCreate does not
					// truncate, so a shorter new JPEG would otherwise keep bytes left over from
					// the old one.
					if (System.IO.File.Exists(imagePath))
					{
						System.IO.File.Delete(imagePath);
					}

					using (var stream = new FileStream(imagePath, FileMode.OpenOrCreate))
					{
						source.Compress(Bitmap.CompressFormat.Jpeg, 50, stream);
						stream.Close();
					}

					Console.WriteLine("Saved photo");
				});
			}
			catch (Exception e)
			{
				Console.WriteLine(e.ToString());
			}
		}

		/// <summary>
		/// Maps the EXIF orientation tag to clockwise degrees. A missing tag defaults to Normal,
		/// and flipped, transposed or undefined values give 0, as does any read error.
		/// </summary>
		public int GetRotation(ExifInterface exif)
		{
			try
			{
				int orientation = exif.GetAttributeInt(ExifInterface.TagOrientation, (int)Android.Media.Orientation.Normal);

				switch ((Android.Media.Orientation)orientation)
				{
					case Android.Media.Orientation.Rotate90: return 90;
					case Android.Media.Orientation.Rotate180: return 180;
					case Android.Media.Orientation.Rotate270: return 270;
					default: return 0;
				}
			}
			catch (Exception exc)
			{
				Console.WriteLine(exc);
				return 0;
			}
		}

		int MY_PERMISSIONS_REQUEST_Camera = 101;
		int REQUEST_STORAGE = 109;
		/// <summary>
		/// Set in OnCreate from this activity.
		/// </summary>
		public static FusedLocationProviderClient fusedLocationProviderClient;
		internal static readonly string CHANNEL_ID = "my_notification_channel";
		internal static readonly int NOTIFICATION_ID = 100;
		internal static Context ActivityContext { get; set; }
		/// <summary>
		/// High-accuracy request with a 10 s interval and 5 s fastest, built in OnCreate. It is
		/// separate from the balanced request used in getLocationPermission.
		/// </summary>
		public static LocationRequest locationRequest;
		/// <summary>
		/// Request code 1 covers both the start-up permission request (location, storage, microphone,
		/// camera) and, in OnActivityResult, gallery image results.
		/// </summary>
		const int REQUEST_LOCATION = 1;
		/// <summary>
		/// Built in OnCreate around this activity.
		/// </summary>
		public static LocationCallback locationCallback;
	}
}
