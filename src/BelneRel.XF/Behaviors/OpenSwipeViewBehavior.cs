/*
 * Opens the left swipe items of the nearest enclosing SwipeView when the attached button is
 * clicked, and does nothing if none encloses it. The handler is added on attach and removed on
 * detach.
 */
using BelneRel.XF.Util;
using System;
using Xamarin.Forms;

namespace BelneRel.XF.Behaviors
{
    public class OpenSwipeViewBehavior : Behavior<Button>
    {
        protected override void OnAttachedTo(Button bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.Clicked += Button_Clicked;
        }

        protected override void OnDetachingFrom(Button bindable)
        {
            bindable.Clicked -= Button_Clicked;
            base.OnDetachingFrom(bindable);
        }

        private void Button_Clicked(object sender, EventArgs e) => ((Element)sender).GetAncestor<SwipeView>()?.Open(OpenSwipeItem.LeftItems);
    }
}
