/*
 * Builds the calculator page in code, binding the mode radio buttons, numeric measurement entries
 * and a green or red in/out result to the binding context.
 */
using BelneRel.XF.Behaviors;
using BelneRel.XF.Constants;
using BelneRel.XF.Controls;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BelneRel.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LimitingDistanceView : InitializableContentPage
    {
        private Xamarin.CommunityToolkit.UI.Views.Expander _expander;
        private Label _stratumSummaryHeader, _dbhEntryHeader, _slopePCTEntryHeading, _slopeDistanceEntryHeading, _measuringToPickerHeading, _limitingDistanceLabel, _treeInOutLabel, _azimuthEntryHeading, _treeNumberHeading;
        private Entry _dbhEntry, _slopePctEntry, _slopeDistanceEntry, _azimuthEntry;

        /// <summary>
        /// The expander opens itself while the settings summary is an empty string, and a converter
        /// on TreeStatus controls whether the report section is enabled.
        /// </summary>
        private void InitializeComponent()
        {
            object GetResource(string key)
            {
                if (Resources != null && Resources.TryGetValue(key, out var value))
                { return value; }
                return Application.Current?.Resources[key];
            }

            var isNotNullOrEmptyConverter = (IValueConverter)GetResource("isNotNullOrEmptyConverter");
            var listIsNotNullOrEmptyConverter = (IValueConverter)GetResource("listIsNotNullOrEmptyConverter");

            Title = "Limiting Distance Calculator";

            var scrollView = new ScrollView { Margin = new Thickness(5) };
            var mainLayout = new StackLayout();

            // plot stratum header
            var plotInfoLayout = new StackLayout();
            plotInfoLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("Plot", converter: isNotNullOrEmptyConverter));
            var stratumLabel = new Label();
            stratumLabel.SetBinding(Label.TextProperty, new Binding("Plot.StratumCode", stringFormat: "Stratum {0}"));
            plotInfoLayout.Children.Add(stratumLabel);
            mainLayout.Children.Add(plotInfoLayout);

            var newCalculatorLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Gold,
                Text = "Using New Limiting Distance Calculations",
            };
            newCalculatorLabel.SetBinding(VisualElement.IsVisibleProperty, "UseNewLimitingDistanceCalculator");
            mainLayout.Children.Add(newCalculatorLabel);

            // mode selection
            var modeFrame = new Frame
            {
                BackgroundColor = Color.LightBlue,
                CornerRadius = 5,
                Padding = new Thickness(0),
            };

            _expander = new Xamarin.CommunityToolkit.UI.Views.Expander();
            var expandTrigger = new DataTrigger(typeof(Xamarin.CommunityToolkit.UI.Views.Expander))
            {
                Binding = new Binding("StratumSettingsSummary"),
                Value = "",
            };
            expandTrigger.Setters.Add(new Setter { Property = Xamarin.CommunityToolkit.UI.Views.Expander.IsExpandedProperty, Value = true });
            _expander.Triggers.Add(expandTrigger);

            var expanderHeader = new LastChildWidthLayout
            {
                MinimumHeightRequest = (double)GetResource("minTouchableHeight"),
                Margin = new Thickness(5, 10),
            };
            expanderHeader.SetValue(LastChildWidthLayout.LastChildWidthProperty, 30d);

            var summaryLayout = new StackLayout();
            _stratumSummaryHeader = new Label();
            _stratumSummaryHeader.SetBinding(Label.TextProperty, "StratumSettingsSummary");
            summaryLayout.Children.Add(_stratumSummaryHeader);
            expanderHeader.Children.Add(summaryLayout);

            var expandIcon = new Label
            {
                FontFamily = Fonts.FAsolid,
                Text = "\uF078",
            };
            var expandIconTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("IsExpanded", source: _expander),
                Value = "True",
            };
            expandIconTrigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = "\uF077" });
            expandIcon.Triggers.Add(expandIconTrigger);
            expanderHeader.Children.Add(expandIcon);

            _expander.Header = expanderHeader;

            var modeLayout = new StackLayout();
            modeLayout.SetValue(RadioButtonGroup.GroupNameProperty, "mode");
            modeLayout.SetBinding(RadioButtonGroup.SelectedValueProperty, "Mode");
            modeLayout.Resources.Add("StModeRadioButtonTemplate", new ControlTemplate(LoadStModeRadioButtonTemplate));
            modeLayout.Resources.Add("BAFModeRadioButtonTemplate", new ControlTemplate(LoadBAFModeRadioButtonTemplate));
            modeLayout.Resources.Add("FPSModeRadioButtonTemplate", new ControlTemplate(LoadFPSModeRadioButtonTemplate));

            var stratumModeRadioButton = new RadioButton
            {
                Value = "stratum",
                GroupName = "mode",
                ControlTemplate = (ControlTemplate)modeLayout.Resources["StModeRadioButtonTemplate"],
            };
            stratumModeRadioButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("StratumOptions", converter: listIsNotNullOrEmptyConverter));
            modeLayout.Children.Add(stratumModeRadioButton);

            var fpsModeRadioButton = new RadioButton
            {
                Value = "fps",
                GroupName = "mode",
                ControlTemplate = (ControlTemplate)modeLayout.Resources["FPSModeRadioButtonTemplate"],
            };
            modeLayout.Children.Add(fpsModeRadioButton);

            var bafModeRadioButton = new RadioButton
            {
                Value = "bar",
                GroupName = "mode",
                ControlTemplate = (ControlTemplate)modeLayout.Resources["BAFModeRadioButtonTemplate"],
            };
            modeLayout.Children.Add(bafModeRadioButton);

            _expander.Content = modeLayout;
            modeFrame.Content = _expander;
            mainLayout.Children.Add(modeFrame);

            // tree measurement inputs
            var inputLayout = new StackLayout();

            var lastChildWidthLayoutStyle = new Style(typeof(LastChildWidthLayout));
            lastChildWidthLayoutStyle.Setters.Add(new Setter { Property = LastChildWidthLayout.LastChildWidthProperty, Value = 123d });
            lastChildWidthLayoutStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 220d });
            inputLayout.Resources.Add(lastChildWidthLayoutStyle);

            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(5, 5, 0, 0) });
            inputLayout.Resources.Add(labelStyle);

            var frameStyle = new Style(typeof(Frame));
            frameStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#F1E5CD") });
            frameStyle.Setters.Add(new Setter { Property = Frame.CornerRadiusProperty, Value = 5f });
            frameStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 5, 0, 0) });
            frameStyle.Setters.Add(new Setter { Property = Layout.PaddingProperty, Value = new Thickness(0) });
            inputLayout.Resources.Add(frameStyle);

            // DBH
            var dbhFrame = new Frame();
            var dbhLayout = new LastChildWidthLayout();
            _dbhEntryHeader = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                Text = "DBH",
            };
            dbhLayout.Children.Add(_dbhEntryHeader);
            _dbhEntry = new Entry { Keyboard = Keyboard.Numeric };
            _dbhEntry.SetBinding(Entry.TextProperty, "DBH");
            AutomationProperties.SetLabeledBy(_dbhEntry, _dbhEntryHeader);
            _dbhEntry.Effects.Add(new SelectAllTextEffect());
            _dbhEntry.Behaviors.Add(new SelectNextOnCompleatedBehavior());
            dbhLayout.Children.Add(_dbhEntry);
            dbhFrame.Content = dbhLayout;
            inputLayout.Children.Add(dbhFrame);

            // slope percent
            var slopePctFrame = new Frame();
            var slopePctLayout = new LastChildWidthLayout();
            _slopePCTEntryHeading = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                Text = "Slope (%)",
            };
            slopePctLayout.Children.Add(_slopePCTEntryHeading);
            _slopePctEntry = new Entry { Keyboard = Keyboard.Numeric };
            _slopePctEntry.SetBinding(Entry.TextProperty, "SlopePCT");
            AutomationProperties.SetLabeledBy(_slopePctEntry, _slopePCTEntryHeading);
            _slopePctEntry.Effects.Add(new SelectAllTextEffect());
            _slopePctEntry.Behaviors.Add(new SelectNextOnCompleatedBehavior());
            slopePctLayout.Children.Add(_slopePctEntry);
            slopePctFrame.Content = slopePctLayout;
            inputLayout.Children.Add(slopePctFrame);

            // slope distance and measure to
            var slopeDistanceFrame = new Frame();
            var slopeDistanceStack = new StackLayout();

            var slopeDistanceLayout = new LastChildWidthLayout();
            _slopeDistanceEntryHeading = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                Text = "Slope Distance",
            };
            slopeDistanceLayout.Children.Add(_slopeDistanceEntryHeading);
            _slopeDistanceEntry = new Entry { Keyboard = Keyboard.Numeric };
            _slopeDistanceEntry.SetBinding(Entry.TextProperty, "SlopeDistanceStr");
            AutomationProperties.SetLabeledBy(_slopeDistanceEntry, _slopeDistanceEntryHeading);
            _slopeDistanceEntry.Effects.Add(new SelectAllTextEffect());
            slopeDistanceLayout.Children.Add(_slopeDistanceEntry);
            slopeDistanceStack.Children.Add(slopeDistanceLayout);

            var measureToLayout = new LastChildWidthLayout();
            _measuringToPickerHeading = new Label { Text = "Measuring To" };
            measureToLayout.Children.Add(_measuringToPickerHeading);
            var measureToPicker = new ValuePicker { HorizontalOptions = LayoutOptions.FillAndExpand };
            measureToPicker.SetBinding(ValuePicker.SelectedValueProperty, "MeasureToSelection");
            measureToPicker.SetBinding(ValuePicker.ItemsSourceProperty, "MeasureToOptions");
            AutomationProperties.SetLabeledBy(measureToPicker, _measuringToPickerHeading);
            measureToLayout.Children.Add(measureToPicker);
            slopeDistanceStack.Children.Add(measureToLayout);

            slopeDistanceFrame.Content = slopeDistanceStack;
            inputLayout.Children.Add(slopeDistanceFrame);

            mainLayout.Children.Add(inputLayout);

            // result
            var resultFrame = new Frame
            {
                BackgroundColor = Color.Orange,
                CornerRadius = 5,
            };
            var resultLayout = new StackLayout { Orientation = StackOrientation.Vertical };

            var limitingDistanceLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            _limitingDistanceLabel = new Label { Text = "Limiting Distance" };
            limitingDistanceLayout.Children.Add(_limitingDistanceLabel);

            var limitingDistanceValue = new Label();
            AutomationProperties.SetLabeledBy(limitingDistanceValue, _limitingDistanceLabel);
            limitingDistanceValue.SetBinding(Label.TextProperty, new Binding("LimitingDistance", stringFormat: "{0:f2}"));
            limitingDistanceLayout.Children.Add(limitingDistanceValue);

            _treeInOutLabel = new Label();
            _treeInOutLabel.SetBinding(Label.TextProperty, new Binding("TreeStatus", stringFormat: "Tree is {0}"));
            _treeInOutLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("TreeStatus", converter: isNotNullOrEmptyConverter));
            AutomationProperties.SetIsInAccessibleTree(_treeInOutLabel, true);
            AutomationProperties.SetName(_treeInOutLabel, "Tree In Out");

            var treeInTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("TreeStatus"),
                Value = "IN",
            };
            treeInTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Green });
            _treeInOutLabel.Triggers.Add(treeInTrigger);

            var treeOutTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("TreeStatus"),
                Value = "OUT",
            };
            treeOutTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Red });
            _treeInOutLabel.Triggers.Add(treeOutTrigger);

            limitingDistanceLayout.Children.Add(_treeInOutLabel);
            resultLayout.Children.Add(limitingDistanceLayout);

            // report
            var reportFrame = new Frame { Padding = new Thickness(0) };
            var reportLayout = new StackLayout { Orientation = StackOrientation.Vertical };
            reportLayout.SetBinding(VisualElement.IsEnabledProperty, new Binding("TreeStatus", converter: isNotNullOrEmptyConverter));

            var treeInfoLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(5, 0),
            };

            _azimuthEntryHeading = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                Text = "Azimuth",
            };
            treeInfoLayout.Children.Add(_azimuthEntryHeading);

            _azimuthEntry = new Entry
            {
                Keyboard = Keyboard.Numeric,
                WidthRequest = 50,
            };
            _azimuthEntry.SetBinding(Entry.TextProperty, "Azimuth");
            AutomationProperties.SetLabeledBy(_azimuthEntry, _azimuthEntryHeading);
            _azimuthEntry.Effects.Add(new SelectAllTextEffect());
            _azimuthEntry.Behaviors.Add(new SelectNextOnCompleatedBehavior());
            treeInfoLayout.Children.Add(_azimuthEntry);

            _treeNumberHeading = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                Text = "Tree Number",
            };
            treeInfoLayout.Children.Add(_treeNumberHeading);

            var treeNumberEntry = new Entry
            {
                Keyboard = Keyboard.Numeric,
                WidthRequest = 50,
            };
            treeNumberEntry.SetBinding(Entry.TextProperty, "TreeNumber");
            AutomationProperties.SetLabeledBy(treeNumberEntry, _treeNumberHeading);
            treeNumberEntry.Effects.Add(new SelectAllTextEffect());
            treeInfoLayout.Children.Add(treeNumberEntry);

            reportLayout.Children.Add(treeInfoLayout);

            var saveReportButton = new Button { Text = "Save Limiting Distance Report To Remarks" };
            saveReportButton.SetBinding(Button.CommandProperty, "SaveReportToPlotCommand");
            saveReportButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("Plot", converter: isNotNullOrEmptyConverter));
            reportLayout.Children.Add(saveReportButton);

            var copyReportButton = new Button { Text = "Copy Limiting Distance Report To Clipboard" };
            copyReportButton.SetBinding(Button.CommandProperty, "CopyReportToClipboardCommand");
            reportLayout.Children.Add(copyReportButton);

            reportFrame.Content = reportLayout;
            resultLayout.Children.Add(reportFrame);

            resultFrame.Content = resultLayout;
            mainLayout.Children.Add(resultFrame);

            scrollView.Content = mainLayout;
            Content = scrollView;
        }
    }
}
