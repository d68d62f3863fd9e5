using Xamarin.Forms;

namespace QualaVio.Views.Controls
{
    /// <summary>
    /// An image drawn in one colour: the platform renderer tints the picture with ImageColor.
    /// </summary>
    public class TintedImage : Image
    {
        public static readonly BindableProperty ImageColorProperty =
        BindableProperty.Create(propertyName: "ImageColor",
                               returnType: typeof(Color),
                               declaringType: typeof(TintedImage),
                               defaultValue: Color.Default);

        public Color ImageColor
        {
            get { return (Color)GetValue(ImageColorProperty); }
            set { SetValue(ImageColorProperty, value); }
        }
    }
}
