#pragma warning disable 1591

namespace City.Droid {
	
	
	/// <summary>
	///  Más información en http://developer.xamarin.com/guides/android/application_fundamentals/resources_in_android/
	/// </summary>
	public partial class Resource {
		
		/// <summary>
		///  Más información en http://developer.xamarin.com/guides/android/application_fundamentals/resources_in_android/
		/// </summary>
		public partial class Style {
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		/// <summary>
		///  Más información en http://developer.xamarin.com/guides/android/application_fundamentals/resources_in_android/
		/// </summary>
		public class Xml {
			
			public const int chart_palettes_dark_selected = 2131230720;
			
			public const int chart_palettes_default_dark = 2131230721;
			
			public const int chart_palettes_default_light = 2131230722;
			
			public const int chart_palettes_light_selected = 2131230723;
			
			public const int file_paths = 2131230724;
			
			static Xml() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml() {
			}
		}
	}
}
#pragma warning restore 1591
