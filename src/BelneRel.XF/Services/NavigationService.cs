/*
 * Pushes pages by name onto one NavigationPage and gives each page the parameters it was opened
 * with. NavigateAsync builds the view and its view model by reflection, stores the parameters for
 * that page, pushes the page, and then initializes it. When a page is popped, its parameters are
 * dropped, and the page now on top is initialized again with its own stored parameters, so
 * returning to a page reloads it. The _parameters dictionary is the state that the push and the
 * Popped handler share.
 */
using BelneRel.XF.Controls;
using BelneRel.XF.Data;
using BelneRel.XF.ViewModels;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BelneRel.XF.Services
{
    public class NavigationService
    {
        private readonly NavigationPage _navigationPage;
        private readonly Database _database;
        private readonly Dictionary<Page, INavigationParameters> _parameters = new Dictionary<Page, INavigationParameters>();

        public NavigationService(NavigationPage navigationPage, Database database)
        {
            _navigationPage = navigationPage;
            _database = database;
            _navigationPage.Popped += (s, e) =>
            {
                _parameters.Remove(e.Page);
                // The page uncovered by the pop is reloaded here, not just the pushed one.
                Initialize(_navigationPage.CurrentPage);
            };
        }

        public async Task NavigateAsync(string name, INavigationParameters parameters = null)
        {
            var assembly = GetType().Assembly;
            // For the name "TreeEdit" this creates BelneRel.XF.Views.TreeEditView by its
            // parameterless constructor.
            var page = (Page)Activator.CreateInstance(assembly.GetType($"BelneRel.XF.Views.{name}View"));
            var vmType = assembly.GetType($"BelneRel.XF.ViewModels.{name}ViewModel") ?? assembly.GetType($"NatCruise.MVVM.ViewModels.{name}ViewModel");
            if (vmType != null)
            {
                // Only the first public constructor is used. Resolve fills each of its parameters,
                // so a view model can ask for this service or the Database, and any other
                // parameter type gets null.
                var ctor = vmType.GetConstructors()[0];
                page.BindingContext = ctor.Invoke(ctor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
            }
            // Null parameters become an empty set, so Load never receives null from here.
            _parameters[page] = parameters ?? new NavigationParameters();
            await _navigationPage.PushAsync(page);
            Initialize(page);
        }

        public Task GoBackAsync() => _navigationPage.PopAsync();

        public Task ShowMessageAsync(string message, string title = "BelneRel") => _navigationPage.CurrentPage.DisplayAlert(title, message, "OK");

        /// <summary>
        /// Matching uses IsInstanceOfType, so a parameter typed as a base class or interface of
        /// either object still resolves.
        /// </summary>
        private object Resolve(Type type) => type.IsInstanceOfType(this) ? this : type.IsInstanceOfType(_database) ? _database : null;

        private void Initialize(Page page)
        {
            var parameters = _parameters.TryGetValue(page, out var p) ? p : new NavigationParameters();
            if (page is InitializableContentPage contentPage)
            {
                contentPage.Initialize(parameters);
            }
            else if (page is InitializableTabbedPage tabbedPage)
            {
                tabbedPage.Initialize(parameters);
            }
            else
            {
                (page.BindingContext as ViewModelBase)?.Load(parameters);
            }
        }
    }
}
