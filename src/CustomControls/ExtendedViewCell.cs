/*
 * ViewCell with a bindable SelectedBackgroundColor that defaults to Color.Default. This class only
 * stores the value, so it can be set from XAML or bindings.
 */
using Xamarin.Forms;

namespace Fenroza.CustomControls
{
    public class ExtendedViewCell : ViewCell
    {
        public static readonly BindableProperty SelectedBackgroundColorProperty = BindableProperty.Create(
            propertyName: "SelectedBackgroundColor",
            returnType: typeof(Color),
            declaringType: typeof(ExtendedViewCell),
            defaultValue: Color.Default);

        /// <summary>
        /// CLR wrapper over the bindable property, so direct sets and bindings share the same
        /// stored value.
        /// </summary>
        public Color SelectedBackgroundColor
        {
            get { return (Color)GetValue(SelectedBackgroundColorProperty); }
            set { SetValue(SelectedBackgroundColorProperty, value); }
        }
    }
}
