/*
 * Builds one demo window that shows each styled control. The controls sit in a two-column grid:
 * text classes, lines, tabs, buttons, drop-downs and a flip button on the left, and the spinner,
 * expanders, overlay box, separator and scroll viewer on the right. The tests find controls by
 * class, text or part name, so a change to any of these needs the matching test changed too. The
 * flip button works on the window's own classes, not on its own.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Layout;
using SS14.Launcher.Views;

namespace Example
{
    /// <summary>One window showing each thing the theme styles.</summary>
    public class MainWindow : Window
    {
        public MainWindow()
        {
            Title = "Theme example";
            Width = 820;
            Height = 600;

            // Left-aligned so it keeps its own width instead of stretching across the StackPanel.
            var flip = new Button { Content = "Do a flip", HorizontalAlignment = HorizontalAlignment.Left };
            // Taking the class away and giving it back starts the flip again on every click.
            flip.Click += (_, _) =>
            {
                // Classes here belongs to the window, not the button, so the flip class lands on
                // the whole window.
                Classes.Remove("DoAFlip");
                Classes.Add("DoAFlip");
            };

            var scrolled = new StackPanel();
            for (var i = 1; i <= 8; i++)
                scrolled.Children.Add(new TextBlock { Text = $"Scrolled line {i}" });
            scrolled.Children.Insert(4, new Panel { Classes = { "ScrollViewerSep" } });

            // The order of the left column matters where a class repeats. The OpenLeft Button
            // comes before the disabled OpenLeft DropDown. A search for the first Button with that
            // class therefore finds the Button, even though DropDown derives from Button.
            var left = new StackPanel
            {
                Spacing = 6,
                Children =
                {
                    new TextBlock { Text = "NanoHeading", Classes = { "NanoHeading" } },
                    new TextBlock { Text = "NanoHeadingMedium", Classes = { "NanoHeadingMedium" } },
                    new TextBlock { Text = "NanoHeadingSmall", Classes = { "NanoHeadingSmall" } },
                    new TextBlock { Text = "SubText, and every text in Noto Sans", Classes = { "SubText" } },
                    new Panel { Classes = { "GoldLineHorizontal" } },
                    new Panel { Classes = { "SenseLineHorizontal" } },
                    new TabControl
                    {
                        Items =
                        {
                            new TabItem { Header = "First tab", Content = new TextBlock { Text = "First tab's content" } },
                            new TabItem { Header = "Second tab", Content = new TextBlock { Text = "Second tab's content" } },
                        }
                    },
                    new StackPanel
                    {
                        Orientation = Orientation.Horizontal,
                        Children =
                        {
                            new Button { Content = "Plain" },
                            new Button { Content = "OpenRight", Classes = { "OpenRight" } },
                            new Button { Content = "OpenBoth", Classes = { "OpenBoth" } },
                            new Button { Content = "OpenLeft", Classes = { "OpenLeft" } },
                        }
                    },
                    new StackPanel
                    {
                        Orientation = Orientation.Horizontal,
                        Children =
                        {
                            new Button { Content = new TextBlock { Text = "BigButton" }, Classes = { "BigButton" } },
                            new ToggleButton { Content = "ToggleButton" },
                        }
                    },
                    new StackPanel
                    {
                        Orientation = Orientation.Horizontal,
                        Spacing = 6,
                        Children =
                        {
                            new DropDown { Content = "DropDown", Flyout = TwoItems() },
                            new DropDown { Content = "Disabled", Flyout = TwoItems(), IsEnabled = false, Classes = { "OpenLeft" } },
                        }
                    },
                    flip,
                }
            };

            // The right column. The plain Expander comes before the NoPad one, so a search for the
            // first PART_toggle finds the plain header. The spinner measures at a fixed size, so
            // its Viewbox is what scales it.
            var right = new StackPanel
            {
                Spacing = 6,
                Children =
                {
                    new Viewbox { Classes = { "DungSpinnerBox" }, Child = new DungSpinner() },
                    new Expander { Header = "Expander", Content = new TextBlock { Text = "Expanded content" } },
                    new Expander { Header = "NoPad expander", Content = new TextBlock { Text = "More content" }, Classes = { "NoPad" } },
                    new ContentControl { Content = new TextBlock { Text = "OverlayBox content" }, Classes = { "OverlayBox" } },
                    new StackPanel
                    {
                        Orientation = Orientation.Horizontal,
                        Height = 30,
                        Children =
                        {
                            new TextBlock { Text = "Left of the separator", VerticalAlignment = VerticalAlignment.Center },
                            new Rectangle { Classes = { "VerticalSeparator" } },
                            new TextBlock { Text = "right of it", VerticalAlignment = VerticalAlignment.Center },
                        }
                    },
                    new ScrollViewer { Height = 90, Content = scrolled },
                }
            };

            // Only the right column needs an index; the left one stays in column 0 by default.
            Grid.SetColumn(right, 1);
            // With a 12 px margin and 16 px of spacing, an 820 px wide window leaves (820 - 24 -
            // 16) / 2 = 390 px for each column.
            Content = new Grid
            {
                Margin = new Thickness(12),
                ColumnDefinitions = new ColumnDefinitions("*,*"),
                ColumnSpacing = 16,
                Children = { left, right },
            };
        }

        /// <summary>
        /// Each call builds a new MenuFlyout, so the two DropDowns never share one flyout instance
        /// or its items.
        /// </summary>
        private static MenuFlyout TwoItems() =>
            new() { Items = { new MenuItem { Header = "First item" }, new MenuItem { Header = "Second item" } } };
    }
}
