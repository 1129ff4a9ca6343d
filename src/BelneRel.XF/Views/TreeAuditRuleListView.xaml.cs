/*
 * Code-behind for a page where an event from a control inside a list item opens that item's
 * SwipeView on its left-side swipe items.
 */
using BelneRel.XF.Constants;
using BelneRel.XF.Util;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelneRel.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TreeAuditRuleListView : Controls.InitializableContentPage
    {
        public TreeAuditRuleListView()
        {
            InitializeComponent();
        }

        private void openTARItemMenu(object sender, EventArgs e)
        {
            // The sender sits inside the item's SwipeView, so the view to open is looked up from
            // the sender.
            var swipeView = ((Element)sender).GetAncestor<SwipeView>();
            swipeView.Open(OpenSwipeItem.LeftItems);
        }
    }
}
