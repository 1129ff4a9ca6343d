// Stand-in for Xamarin.CommunityToolkit: the expander: Header and Content (its logical children) and IsExpanded.
namespace Xamarin.CommunityToolkit.UI.Views
{
    [ContentProperty("Content")]
    public class Expander : View
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(View), typeof(Expander), propertyChanged: Adopt);
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(Expander), propertyChanged: Adopt);
        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay);

        public View Header { get => (View)GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public bool IsExpanded { get => (bool)GetValue(IsExpandedProperty); set => SetValue(IsExpandedProperty, value); }

        private static void Adopt(BindableObject bindable, object oldValue, object newValue)
        {
            var expander = (Expander)bindable;
            foreach (var child in expander.LogicalChildren.Append(oldValue as Element).ToList())
                expander.RemoveLogicalChild(child);
            expander.AddLogicalChild(expander.Header);
            expander.AddLogicalChild(expander.Content);
        }
    }
}
