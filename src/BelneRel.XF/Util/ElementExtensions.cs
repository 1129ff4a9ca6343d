/*
 * Climbs Parent links starting at the element's parent and returns the first ancestor of type T,
 * or null past the root; the element itself never counts.
 */
using Xamarin.Forms;

namespace BelneRel.XF.Util
{
    public static class ElementExtensions
    {
        public static T GetAncestor<T>(this Element element) where T : Element
        {
            var parent = element.Parent;
            while (parent != null && !(parent is T))
            {
                parent = parent.Parent;
            }
            return (T)parent;
        }
    }
}
