// Stand-in for Xamarin.CommunityToolkit: selecting an entry's text on focus; nothing to do without a screen.
namespace Xamarin.CommunityToolkit.Effects;

public class SelectAllTextEffect() : Xamarin.Forms.RoutingEffect("XamarinCommunityToolkit.SelectAllTextEffect");
