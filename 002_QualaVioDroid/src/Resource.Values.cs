#pragma warning disable 1591

namespace QualaVio.Droid {
	
	
	// The resource ids the head names that Resource.Designer.cs lacks: the layouts and theme of
	// MainActivity and the notification icon and channel strings of MyFirebaseMessagingService.
	public partial class Resource {
		
		public partial class Drawable {
			
			public const int caryfylog1 = 2131165933;
		}
		
		public partial class Layout {
			
			public const int Tabbar = 2131427420;
			
			public const int Toolbar = 2131427421;
		}
		
		public partial class String {
			
			public const int channel_description = 2131623972;
			
			public const int NOTIFICATION_CHANNE_NAME = 2131623973;
		}
		
		public partial class Style {
			
			public const int MainTheme = 2131689730;
		}
	}
}
#pragma warning restore 1591
