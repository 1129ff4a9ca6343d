/*
 * Builds in code the page that edits a tree count, binding its header, count info, form fields and
 * Submit and Cancel buttons to the binding context's properties and commands.
 */
using BelneRel.XF.Controls;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace BelneRel.XF.Views 
{
	public partial class TreeCountEditView : InitializableContentPage
	{
		private Label _stratumHeader, _stratumLabel, _sampleGroupHeader, _sampleGroupLabel, _speciesHeader, _speciesLabel, _liveDeadHeader, _liveDeadLabel;
		private Entry _treeCountDifferenceEntry, _initialsEntry;
		/// <summary>
		/// The picker and _initialsEntry share one grid cell and both bind Initials; each shows or
		/// hides through a different converter on Cruisers.
		/// </summary>
		private ValuePicker _initialsPicker;
		private Button _cancelButton;

		public TreeCountEditView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Application resources must already hold every key read here, such as fs_green and
		/// minTouchableHeight.
		/// </summary>
		private void InitializeComponent()
		{
			var appResources = Application.Current.Resources;

			Title = "Edit Tree Count";

			// header resources
			string tallyInfoLabelNullValue = "-";
			string tallyInfoLabelFallbackValue = "00";

			var tallyInfoLabelBase = new Style(typeof(Label));
			tallyInfoLabelBase.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.White });

			var tallyInfoLabelHeader = new Style(typeof(Label)) { BasedOn = tallyInfoLabelBase };
			tallyInfoLabelHeader.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 12.0 });
			tallyInfoLabelHeader.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(5.0, -5.0, 5.0, -5.0) });

			var tallyInfoLabelValue = new Style(typeof(Label)) { BasedOn = tallyInfoLabelBase };
			tallyInfoLabelValue.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 25.0 });
			tallyInfoLabelValue.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
			tallyInfoLabelValue.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0.0, -3.0) });
			tallyInfoLabelValue.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });

			var separatorStyle = new Style(typeof(BoxView));
			separatorStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.White });
			separatorStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 2.0 });
			separatorStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand });

			var headerResources = new ResourceDictionary();
			headerResources.Add("tallyInfo_label_null_value", tallyInfoLabelNullValue);
			headerResources.Add("tallyInfo_label_fallback_value", tallyInfoLabelFallbackValue);
			headerResources.Add("tallyInfo_label_base", tallyInfoLabelBase);
			headerResources.Add("tallyInfo_label_header", tallyInfoLabelHeader);
			headerResources.Add("tallyInfo_label_value", tallyInfoLabelValue);
			headerResources.Add(separatorStyle);

			// header row
			var headerRow = new Grid { RowSpacing = 0.0, ColumnSpacing = 0.0, Resources = headerResources };
			headerRow.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			headerRow.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			headerRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			headerRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			headerRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			headerRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			headerRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			headerRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			headerRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			_stratumHeader = new Label { Style = tallyInfoLabelHeader, Text = "St" };
			headerRow.Children.Add(_stratumHeader, 0, 0);

			_stratumLabel = new Label { Style = tallyInfoLabelValue };
			_stratumLabel.SetBinding(Label.TextProperty, new Binding("TallyPopulation.StratumCode") { FallbackValue = tallyInfoLabelFallbackValue });
			AutomationProperties.SetIsInAccessibleTree(_stratumLabel, true);
			AutomationProperties.SetLabeledBy(_stratumLabel, _stratumHeader);
			headerRow.Children.Add(_stratumLabel, 0, 1);

			_sampleGroupHeader = new Label { Style = tallyInfoLabelHeader, Text = "Sg" };
			headerRow.Children.Add(_sampleGroupHeader, 2, 0);

			_sampleGroupLabel = new Label { Style = tallyInfoLabelValue };
			_sampleGroupLabel.SetBinding(Label.TextProperty, new Binding("TallyPopulation.SampleGroupCode") { FallbackValue = tallyInfoLabelFallbackValue });
			AutomationProperties.SetIsInAccessibleTree(_sampleGroupLabel, true);
			AutomationProperties.SetLabeledBy(_sampleGroupLabel, _sampleGroupHeader);
			headerRow.Children.Add(_sampleGroupLabel, 2, 1);

			_speciesHeader = new Label { Style = tallyInfoLabelHeader, Text = "Sp" };
			headerRow.Children.Add(_speciesHeader, 4, 0);

			_speciesLabel = new Label { Style = tallyInfoLabelValue };
			_speciesLabel.SetBinding(Label.TextProperty, new Binding("TallyPopulation.SpeciesCode")
			{
				TargetNullValue = tallyInfoLabelNullValue,
				FallbackValue = tallyInfoLabelFallbackValue,
			});
			AutomationProperties.SetIsInAccessibleTree(_speciesLabel, true);
			AutomationProperties.SetLabeledBy(_speciesLabel, _speciesHeader);
			headerRow.Children.Add(_speciesLabel, 4, 1);

			_liveDeadHeader = new Label { Style = tallyInfoLabelHeader, Text = "L/D" };
			headerRow.Children.Add(_liveDeadHeader, 6, 0);

			_liveDeadLabel = new Label { Style = tallyInfoLabelValue };
			_liveDeadLabel.SetBinding(Label.TextProperty, new Binding("TallyPopulation.LiveDead")
			{
				TargetNullValue = tallyInfoLabelNullValue,
				FallbackValue = tallyInfoLabelFallbackValue,
			});
			AutomationProperties.SetIsInAccessibleTree(_liveDeadLabel, true);
			AutomationProperties.SetLabeledBy(_liveDeadLabel, _liveDeadHeader);
			headerRow.Children.Add(_liveDeadLabel, 6, 1);

			foreach (var column in new[] { 1, 3, 5 })
			{
				var separator = new BoxView();
				Grid.SetRow(separator, 0);
				Grid.SetColumn(separator, column);
				Grid.SetRowSpan(separator, 2);
				headerRow.Children.Add(separator);
			}

			var headerFrame = new Frame
			{
				WidthRequest = 250.0,
				HorizontalOptions = LayoutOptions.Center,
				BackgroundColor = Color.Black,
				BorderColor = Color.Black,
				Padding = new Thickness(10.0, 5.0, 10.0, 5.0),
				Margin = new Thickness(10.0),
				CornerRadius = 30f,
				Content = headerRow,
			};
			Grid.SetRow(headerFrame, 0);

			// tally info
			var tallyInfoResources = new ResourceDictionary();
			var tallyInfoLabelStyle = new Style(typeof(Label));
			tallyInfoLabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.Black });
			tallyInfoResources.Add(tallyInfoLabelStyle);
			var tallyInfoFrameStyle = new Style(typeof(Frame));
			tallyInfoFrameStyle.Setters.Add(new Setter { Property = Frame.CornerRadiusProperty, Value = 5f });
			tallyInfoFrameStyle.Setters.Add(new Setter { Property = Layout.PaddingProperty, Value = new Thickness(3.0, 0.0, 3.0, 0.0) });
			tallyInfoFrameStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(5.0) });
			tallyInfoResources.Add(tallyInfoFrameStyle);

			var tallyInfo = new StackLayout { Orientation = StackOrientation.Horizontal, Resources = tallyInfoResources };
			Grid.SetRow(tallyInfo, 1);

			Frame CreateTallyInfoFrame(string caption, string path, string automationName)
			{
				var captionLabel = new Label { Text = caption };
				AutomationProperties.SetIsInAccessibleTree(captionLabel, false);

				var valueLabel = new Label();
				valueLabel.SetBinding(Label.TextProperty, new Binding(path) { FallbackValue = "00000" });
				AutomationProperties.SetIsInAccessibleTree(valueLabel, true);
				AutomationProperties.SetName(valueLabel, automationName);
				valueLabel.SetBinding(AutomationProperties.HelpTextProperty, new Binding(path));

				var stack = new StackLayout { Orientation = StackOrientation.Horizontal };
				stack.Children.Add(captionLabel);
				stack.Children.Add(valueLabel);

				return new Frame { BackgroundColor = Color.White, Content = stack };
			}

			tallyInfo.Children.Add(CreateTallyInfoFrame("Tree Count:", "TallyPopulation.TreeCount", "Tree Count"));

			var frequencyFrame = CreateTallyInfoFrame("Frequency:", "TallyPopulation.Frequency", "Sampling Frequency");
			frequencyFrame.SetBinding(VisualElement.IsVisibleProperty, "IsSTR");
			tallyInfo.Children.Add(frequencyFrame);

			var insuranceFrequencyFrame = CreateTallyInfoFrame("Insurance Frequency:", "TallyPopulation.InsuranceFrequency", "Insurance Frequency");
			insuranceFrequencyFrame.SetBinding(VisualElement.IsVisibleProperty, "IsSTR");
			tallyInfo.Children.Add(insuranceFrequencyFrame);

			var kzFrame = CreateTallyInfoFrame("KZ:", "TallyPopulation.KZ", "KZ");
			kzFrame.SetBinding(VisualElement.IsVisibleProperty, "Is3P");
			tallyInfo.Children.Add(kzFrame);

			var mainLayout = new Grid();
			mainLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			mainLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			mainLayout.Children.Add(headerFrame);
			mainLayout.Children.Add(tallyInfo);

			var promptFrame = new Frame
			{
				Padding = new Thickness(0.0),
				Margin = new Thickness(0.0),
				BackgroundColor = (Color)appResources["fs_green"],
				Content = mainLayout,
			};
			Grid.SetRow(promptFrame, 0);

			// edit form
			short formRowHeight = 40;
			var formGrid = new Grid();
			formGrid.Resources.Add("form_rowHeight", formRowHeight);
			for (var i = 0; i < 5; i++)
			{
				formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(formRowHeight) });
			}
			formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(150.0) });
			formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(150.0) });
			formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			var treeCountDeltaLabel = new Label
			{
				Text = "Tree Count (+/-)",
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.StartAndExpand,
			};
			AutomationProperties.SetIsInAccessibleTree(treeCountDeltaLabel, false);
			formGrid.Children.Add(treeCountDeltaLabel, 0, 0);

			_treeCountDifferenceEntry = new Entry
			{
				WidthRequest = 50.0,
				HorizontalOptions = LayoutOptions.Start,
				Keyboard = Keyboard.Numeric,
			};
			_treeCountDifferenceEntry.SetBinding(Entry.TextProperty, "TreeCountDelta");
			AutomationProperties.SetIsInAccessibleTree(_treeCountDifferenceEntry, true);
			AutomationProperties.SetName(_treeCountDifferenceEntry, "Tree Count Difference");
			_treeCountDifferenceEntry.Effects.Add(new SelectAllTextEffect());
			formGrid.Children.Add(_treeCountDifferenceEntry, 1, 0);

			var adjustedTreeCountLabel = new Label { VerticalOptions = LayoutOptions.Center };
			adjustedTreeCountLabel.SetBinding(Label.TextProperty, new Binding("AdjustedTreeCount", stringFormat: "New Tree Count:{0}"));
			AutomationProperties.SetIsInAccessibleTree(adjustedTreeCountLabel, true);
			AutomationProperties.SetName(adjustedTreeCountLabel, "New Tree Count");
			formGrid.Children.Add(adjustedTreeCountLabel, 2, 0);

			var is3pConverter = (IValueConverter)appResources["is3pConverter"];

			var kpiDeltaLabel = new Label { Text = "KPI (+/-)" };
			kpiDeltaLabel.SetBinding(VisualElement.IsEnabledProperty, new Binding("CruiseMethod", converter: is3pConverter));
			AutomationProperties.SetIsInAccessibleTree(kpiDeltaLabel, false);
			formGrid.Children.Add(kpiDeltaLabel, 0, 1);

			var kpiDeltaEntry = new Entry
			{
				WidthRequest = 50.0,
				HorizontalOptions = LayoutOptions.Start,
				Keyboard = Keyboard.Numeric,
			};
			kpiDeltaEntry.SetBinding(Entry.TextProperty, "KPIDelta");
			kpiDeltaEntry.SetBinding(VisualElement.IsEnabledProperty, new Binding("CruiseMethod", converter: is3pConverter));
			AutomationProperties.SetIsInAccessibleTree(kpiDeltaEntry, true);
			AutomationProperties.SetName(kpiDeltaEntry, "KPI");
			kpiDeltaEntry.Effects.Add(new SelectAllTextEffect());
			formGrid.Children.Add(kpiDeltaEntry, 1, 1);

			var reasonLabel = new Label
			{
				Text = "Reason",
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.StartAndExpand,
			};
			AutomationProperties.SetIsInAccessibleTree(reasonLabel, false);
			formGrid.Children.Add(reasonLabel, 0, 2);

			var reasonPicker = new Picker
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				WidthRequest = 150.0,
			};
			reasonPicker.SetBinding(Picker.ItemsSourceProperty, "EditReasonOptions");
			reasonPicker.SetBinding(Picker.SelectedItemProperty, "EditReason");
			AutomationProperties.SetIsInAccessibleTree(reasonPicker, true);
			AutomationProperties.SetName(reasonPicker, "Reson");
			formGrid.Children.Add(reasonPicker, 1, 2);

			var initialsLabel = new Label { Text = "Initials" };
			AutomationProperties.SetIsInAccessibleTree(initialsLabel, false);
			formGrid.Children.Add(initialsLabel, 0, 3);

			var minTouchableHeight = (double)appResources["minTouchableHeight"];

			_initialsPicker = new ValuePicker
			{
				WidthRequest = 50.0,
				HeightRequest = minTouchableHeight,
			};
			_initialsPicker.SetBinding(ValuePicker.SelectedValueProperty, "Initials");
			_initialsPicker.SetBinding(ValuePicker.ItemsSourceProperty, "Cruisers");
			_initialsPicker.SetBinding(VisualElement.IsVisibleProperty, new Binding("Cruisers", converter: (IValueConverter)appResources["listIsNotNullOrEmptyConverter"]));
			AutomationProperties.SetIsInAccessibleTree(_initialsPicker, true);
			AutomationProperties.SetName(_initialsPicker, "Initials");
			formGrid.Children.Add(_initialsPicker, 1, 3);

			_initialsEntry = new Entry
			{
				WidthRequest = 50.0,
				HeightRequest = minTouchableHeight,
				HorizontalOptions = LayoutOptions.Start,
			};
			_initialsEntry.SetBinding(Entry.TextProperty, "Initials");
			_initialsEntry.SetBinding(VisualElement.IsVisibleProperty, new Binding("Cruisers", converter: (IValueConverter)appResources["listIsNullOrEmptyConverter"]));
			AutomationProperties.SetIsInAccessibleTree(_initialsEntry, true);
			AutomationProperties.SetName(_initialsEntry, "Initials");
			formGrid.Children.Add(_initialsEntry, 1, 3);

			var remarksLabel = new Label { Text = "Remarks" };
			AutomationProperties.SetIsInAccessibleTree(remarksLabel, false);
			formGrid.Children.Add(remarksLabel, 0, 4);

			var remarksEditor = new Editor
			{
				HeightRequest = 100.0,
				BackgroundColor = Color.LightGray,
			};
			remarksEditor.SetBinding(Editor.TextProperty, "Remarks");
			AutomationProperties.SetIsInAccessibleTree(remarksEditor, true);
			AutomationProperties.SetName(remarksEditor, "Remaks");
			Grid.SetRow(remarksEditor, 5);
			Grid.SetColumn(remarksEditor, 0);
			Grid.SetColumnSpan(remarksEditor, 2);
			formGrid.Children.Add(remarksEditor);

			var formScrollView = new ScrollView { Content = formGrid };
			Grid.SetRow(formScrollView, 1);

			// buttons
			var submitButton = new Button
			{
				Text = "Submit",
				BackgroundColor = (Color)appResources["color_action"],
			};
			submitButton.SetBinding(Button.CommandProperty, "SaveTreeCountEditCommand");
			AutomationProperties.SetIsInAccessibleTree(submitButton, true);
			AutomationProperties.SetName(submitButton, "Save Button");

			_cancelButton = new Button { Text = "Cancel" };
			_cancelButton.SetBinding(Button.CommandProperty, "CancelCommand");
			AutomationProperties.SetIsInAccessibleTree(_cancelButton, true);
			AutomationProperties.SetName(_cancelButton, "Cancel Button");

			var buttonStack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.End,
			};
			Grid.SetRow(buttonStack, 2);
			buttonStack.Children.Add(submitButton);
			buttonStack.Children.Add(_cancelButton);

			var promptRoot = new Grid();
			promptRoot.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			promptRoot.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			promptRoot.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			promptRoot.Children.Add(promptFrame);
			promptRoot.Children.Add(formScrollView);
			promptRoot.Children.Add(buttonStack);

			Content = promptRoot;
		}
	}
}
