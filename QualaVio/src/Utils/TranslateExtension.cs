using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Plugin.Multilingual;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Utils
{
    /// <summary>
    /// Text from the app's resources (AppResources) in the current Multilingual culture, for XAML
    /// ({utils:Translate Key}) and for code (GetValueFromDictionary).
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        const string ResourceId = "QualaVio.AppResources";

        static readonly Lazy<ResourceManager> resmgr = new Lazy<ResourceManager>(() => new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly));

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return "";
            return GetValueFromDictionary(Text);
        }

        /// <summary>
        /// The resource text of the key in the current culture; the key itself when the resources
        /// have no such text.
        /// </summary>
        public static string GetValueFromDictionary(string key)
        {
            CultureInfo ci = CrossMultilingual.Current.CurrentCultureInfo;
            string translation = null;
            try
            {
                translation = resmgr.Value.GetString(key, ci);
            }
            catch (MissingManifestResourceException)
            {
            }
            return translation ?? key;
        }
    }
}
