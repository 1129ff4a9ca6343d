/*
 * Builds in code the visual tree for a radio-button template: a bordered frame holding a
 * two-column grid, with a ring-and-dot indicator on the left and a label plus a numeric entry on
 * the right. Colors, brushes and the indicator column width come from FindResource, which checks
 * the parentValues elements first, then application resources, and throws if a key is missing. A
 * "CheckedStates" group on the frame swaps border color and shows or hides the dot, which is named
 * "check" so state setters can target it. The right-hand content shares the templated parent's
 * binding context and is enabled only while that parent is checked.
 */
using BelneRel.XF.Controls;
using System.Collections.Generic;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BelneRel.XF.Views
{
    public partial class LimitingDistanceView : InitializableContentPage
    {
        #region xaml
        private sealed partial class BAFModeRadioButtonTemplate
        {
            /// <summary>
            /// Each call builds a new tree and returns its root frame. Resources are resolved
            /// during building, so a missing key throws KeyNotFoundException from this call.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var frame = new Frame();
                // The name scope sits on the frame, so TargetName "check" in the visual state
                // setters resolves within this template instance.
                var nameScope = new NameScope();
                NameScope.SetNameScope(frame, nameScope);

                var checkMark = new Xamarin.Forms.Shapes.Ellipse();
                ((INameScope)nameScope).RegisterName("check", checkMark);
                // StyleId is filled with the registered name only when nothing has set it yet.
                if (checkMark.StyleId == null)
                {
                    checkMark.StyleId = "check";
                }

                frame.BorderColor = (Color)FindResource("minenia_footer_bottom");
                frame.BackgroundColor = (Color)FindResource("minenia_footer_bottom");
                frame.HasShadow = false;
                frame.HorizontalOptions = LayoutOptions.Fill;
                frame.CornerRadius = 5;
                frame.Margin = new Thickness(5d, 0d);
                frame.Padding = new Thickness(0d);

                // Checked sets the border to the pelrolia_dk_green resource and shows the dot at
                // opacity 1. Unchecked restores background and border to minenia_footer_bottom and
                // hides the dot at opacity 0.
                var checkedStates = new VisualStateGroup { Name = "CheckedStates" };
                checkedStates.States.Add(new VisualState
                {
                    Name = "Checked",
                    Setters =
                    {
                        new Setter { Property = Frame.BorderColorProperty, Value = FindResource("pelrolia_dk_green") },
                        new Setter { TargetName = "check", Property = VisualElement.OpacityProperty, Value = 1d },
                    },
                });
                checkedStates.States.Add(new VisualState
                {
                    Name = "Unchecked",
                    Setters =
                    {
                        new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindResource("minenia_footer_bottom") },
                        new Setter { Property = Frame.BorderColorProperty, Value = FindResource("minenia_footer_bottom") },
                        new Setter { TargetName = "check", Property = VisualElement.OpacityProperty, Value = 0d },
                    },
                });
                VisualStateManager.SetVisualStateGroups(frame, new VisualStateGroupList { checkedStates });

                var grid = new Grid();
                grid.RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = GridLength.Star } };
                // The first column has a fixed width taken from the minTouchableWidth resource,
                // which must be stored as a double or the cast throws. The second column takes the
                // remaining space.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength((double)FindResource("minTouchableWidth")) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var radioIndicator = new AbsoluteLayout();
                Grid.SetColumn(radioIndicator, 0);

                var ring = new Xamarin.Forms.Shapes.Ellipse
                {
                    Stroke = (Brush)FindResource("fsdp_radioButtonColor"),
                    Fill = new SolidColorBrush(Color.White),
                    WidthRequest = 16,
                    HeightRequest = 16,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                };
                AbsoluteLayout.SetLayoutFlags(ring, AbsoluteLayoutFlags.PositionProportional);
                // Proportional position 0.5, 0.5 centres the ring. Width and height of -1 let it
                // keep its own requested size, here 16 by 16, and the 8 by 8 dot below uses the
                // same bounds.
                AbsoluteLayout.SetLayoutBounds(ring, new Rectangle(0.5, 0.5, -1, -1));
                radioIndicator.Children.Add(ring);

                checkMark.Fill = (Brush)FindResource("fsdp_radioButtonColor");
                checkMark.WidthRequest = 8;
                checkMark.HeightRequest = 8;
                checkMark.HorizontalOptions = LayoutOptions.Center;
                checkMark.VerticalOptions = LayoutOptions.Center;
                AbsoluteLayout.SetLayoutFlags(checkMark, AbsoluteLayoutFlags.PositionProportional);
                AbsoluteLayout.SetLayoutBounds(checkMark, new Rectangle(0.5, 0.5, -1, -1));
                radioIndicator.Children.Add(checkMark);

                grid.Children.Add(radioIndicator);

                var content = new StackLayout { Orientation = StackOrientation.Vertical };
                // The content takes the templated parent's BindingContext so the "BAF" binding
                // resolves against it. IsEnabled follows IsChecked, so the entry is editable only
                // for the selected option.
                content.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: RelativeBindingSource.TemplatedParent));
                content.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsChecked", source: RelativeBindingSource.TemplatedParent));
                Grid.SetColumn(content, 1);

                content.Children.Add(new Label { Text = "Variable Radius Plot - BAF" });

                var bafEntry = new Entry { Keyboard = Keyboard.Numeric };
                bafEntry.SetBinding(Entry.TextProperty, "BAF");
                AutomationProperties.SetIsInAccessibleTree(bafEntry, true);
                AutomationProperties.SetName(bafEntry, "BAF");
                // Focusing the entry selects its existing text.
                bafEntry.Effects.Add(new SelectAllTextEffect());
                content.Children.Add(bafEntry);

                grid.Children.Add(content);

                frame.Content = grid;
                return frame;
            }

            /// <summary>
            /// Looks up a resource key, with earlier entries in parentValues taking precedence over
            /// later ones and over the application.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    // Entries that are not VisualElements are skipped, and the first element
                    // holding the key wins.
                    if (parent is VisualElement element && element.Resources.TryGetValue(key, out var value))
                    {
                        return value;
                    }
                }

                // Application resources are searched only when an application instance exists.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                {
                    return appValue;
                }

                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
        #endregion
    }
}
