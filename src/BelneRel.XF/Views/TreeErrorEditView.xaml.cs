/*
 * Closes this tree error edit page when its view model reports a save, by hooking the view model's
 * Saved callback whenever the binding context changes.
 */
using NatCruise.MVVM.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelneRel.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TreeErrorEditView : BelneRel.XF.Controls.InitializableContentPage
    {
        public TreeErrorEditView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (this.BindingContext is TreeErrorEditViewModel vm)
            {
                // Assigning rather than adding replaces any handler already stored, so rebinding
                // does not stack callbacks.
                vm.Saved = HandleViewModelSaved;
            }
        }

        private void HandleViewModelSaved(object sender, EventArgs e)
        {
            // Pops this page off the navigation stack, returning to the previous page.
            Navigation.PopAsync();
        }
    }
}
