/*
 * Headless UI tests for the theme. Each test opens the example MainWindow or a small window of its
 * own, and finds controls by class, content or part name. It then checks brushes against
 * resources, sizes against fixed numbers, and pixels of a rendered frame. Pointer input goes
 * through the window's mouse methods and animations move on through forced render ticks, so hover,
 * press and animation states are reached without a real screen.
 */
using System.Linq;
using System.Threading;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.VisualTree;
using SS14.Launcher.Views;
using Xunit;
using static Tests.Shown;

namespace Tests
{
    public class BaseStylesTests
    {
        [AvaloniaFact]
        public void Headings_lines_tabs_and_buttons_take_the_base_styles()
        {
            var window = Window();
            // Brushes are taken from resources rather than written out. Assert.Same then demands
            // that very brush object, not an equal copy.
            var gold = Resource(window, "ThemeNanoGoldBrush");
            // Each heading class has its own size of 30, 20 or 15 px, and all of them must be bold
            // and in the gold brush.
            foreach (var (heading, size) in new[] { ("NanoHeading", 30d), ("NanoHeadingMedium", 20d), ("NanoHeadingSmall", 15d) })
            {
                var text = Find<TextBlock>(window, t => t.Classes.Contains(heading));
                Assert.Equal((size, FontWeight.Bold), (text.FontSize, text.FontWeight));
                Assert.Same(gold, text.Foreground);
            }
            Assert.Same(Resource(window, "ThemeSubTextBrush"), Find<TextBlock>(window, t => t.Classes.Contains("SubText")).Foreground);

            var goldLine = Find<Panel>(window, p => p.Classes.Contains("GoldLineHorizontal"));
            var senseLine = Find<Panel>(window, p => p.Classes.Contains("SenseLineHorizontal"));
            Assert.Equal((2d, 2d), (goldLine.Bounds.Height, senseLine.Bounds.Height));
            Assert.Same(Resource(window, "SenseLineHorizontalBrush"), senseLine.Background);
            // The separator inserted among the scrolled lines must be 1 px tall and match a fixed
            // colour literal.
            var scrollSeparator = Find<Panel>(window, p => p.Classes.Contains("ScrollViewerSep"));
            Assert.Equal(1d, scrollSeparator.Bounds.Height);
            Assert.Equal(Color.FromUInt32(0xFF2E2E35), ((ISolidColorBrush)scrollSeparator.Background!).Color);
            // The first ScrollBar found must have a margin of 4 px on its left only.
            Assert.Equal(new Thickness(4, 0, 0, 0), Find<ScrollBar>(window).Margin);

            // Tabs are read through their own template's ContentPresenter, because the selected
            // and hovered brushes land there.
            var selectedTab = Find<TabItem>(window, t => t.IsSelected);
            Assert.Same(Resource(window, "ThemeTabItemSelectedBrush"), Part<ContentPresenter>(selectedTab).Background);
            var otherTab = Find<TabItem>(window, t => !t.IsSelected);
            // The pointer is moved over the unselected tab only, so the selected tab keeps its
            // selected brush.
            window.MouseMove(Centre(otherTab, window));
            Assert.Same(Resource(window, "ThemeTabItemHoveredBrush"), Part<ContentPresenter>(otherTab).Background);

            // The first PART_toggle found is the header toggle of the plain Expander.
            Assert.Equal(HorizontalAlignment.Stretch, Find<ToggleButton>(window, t => t.Name == "PART_toggle").HorizontalContentAlignment);
            // The 20 px size is read off the TextBlock inside the BigButton.
            Assert.Equal(20d, Find<TextBlock>(Find<Button>(window, b => b.Classes.Contains("BigButton"))).FontSize);
        }

        [AvaloniaFact]
        public void Window_text_is_noto_sans_from_the_fonts_folder_regular_and_bold()
        {
            var window = Window();
            // SubText covers the regular weight and NanoHeading the bold one.
            foreach (var text in new[] { "SubText", "NanoHeading" }.Select(c => Find<TextBlock>(window, t => t.Classes.Contains(c))))
            {
                // Resolves the glyph typeface from the TextBlock's own family, style and weight; a
                // fallback family would fail the name check below.
                Assert.True(FontManager.Current.TryGetGlyphTypeface(new Typeface(text.FontFamily, text.FontStyle, text.FontWeight), out var glyphs));
                Assert.Equal(("Noto Sans", text.FontWeight), (glyphs.FamilyName, glyphs.Weight));
            }
        }

        [AvaloniaFact]
        public void Vertical_separator_is_recoloured_when_its_colour_resource_changes()
        {
            var window = Window();
            var separator = Find<Rectangle>(window, r => r.Classes.Contains("VerticalSeparator"));
            Assert.Equal(2d, separator.Bounds.Width);
            Assert.Equal(Resource(window, "ThemeListSeparatorColor"), ((ISolidColorBrush)separator.Fill!).Color);

            // A new value under the same key on the application's resources must reach the
            // Rectangle that is already shown. That only happens if its Fill follows the resource
            // dynamically.
            Application.Current!.Resources["ThemeListSeparatorColor"] = Colors.Orange;
            try
            {
                Assert.Equal(Colors.Orange, ((ISolidColorBrush)separator.Fill!).Color);
            }
            finally
            {
                // Removed in finally so the orange override does not stay on Application.Current,
                // even when the assertion fails.
                Application.Current.Resources.Remove("ThemeListSeparatorColor");
            }
        }
    }

    public class ButtonThemeTests
    {
        [AvaloniaFact]
        public void Button_draws_on_an_angle_box_that_shows_hover_and_press()
        {
            var window = Window();
            // Content is an object, so the literal's Equals does the comparison; a button with
            // non-string or null content simply doesn't match.
            var button = Find<Button>(window, b => "Plain".Equals(b.Content));
            var box = Part<AngleBox>(button);
            Assert.Equal(AngleBoxSideStyle.Closed, box.SideStyle);
            // A closed button keeps a 14 px inset on both sides, which keeps the content clear of
            // the 8 px slants.
            Assert.Equal(new Thickness(14, 0, 14, 0), Part<Panel>(button, "PART_Margin").Margin);
            Assert.Same(Resource(window, "ThemeControlMidBrush"), box.Background);

            var centre = Centre(button, window);
            // Hover comes first, then a press. MouseDown without a MouseUp keeps the button
            // pressed for the last check.
            window.MouseMove(centre);
            Assert.Same(Resource(window, "ThemeButtonHoveredBrush"), box.Background);
            window.MouseDown(centre, Avalonia.Input.MouseButton.Left);
            Assert.Same(Resource(window, "ThemeControlHighBrush"), box.Background);
        }

        [AvaloniaFact]
        public void Open_side_classes_straighten_their_side_and_trade_the_inset_for_10_px_of_padding()
        {
            var window = Window();
            // An open side gets 10 px of padding and loses its 14 px inset, and the padding is 2
            // px at top and bottom. For OpenLeft that means padding (10,2,0,2), a straight left
            // side, and only the right inset (0,0,14,0).
            foreach (var (side, padding, inset) in new[]
            {
                (AngleBoxSideStyle.OpenLeft, new Thickness(10, 2, 0, 2), new Thickness(0, 0, 14, 0)),
                (AngleBoxSideStyle.OpenRight, new Thickness(0, 2, 10, 2), new Thickness(14, 0, 0, 0)),
                (AngleBoxSideStyle.OpenBoth, new Thickness(10, 2, 10, 2), new Thickness(0)),
            })
            {
                // Enum ToString returns the defined name, including "OpenBoth" for the combined
                // value, so it matches the class names.
                var button = Find<Button>(window, b => b.Classes.Contains(side.ToString()));
                Assert.Equal((padding, side, inset), (button.Padding, Part<AngleBox>(button).SideStyle, Part<Panel>(button, "PART_Margin").Margin));
            }
        }

        [AvaloniaFact]
        public void Angle_box_slants_closed_sides_and_redraws_when_they_open()
        {
            // A bare 100 by 30 white box, pinned top-left on black, so the pixels map straight
            // onto the box's corners.
            var box = new AngleBox { Width = 100, Height = 30, Background = Brushes.White, HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top };
            var window = new Window { Background = Brushes.Black, Content = box };
            window.Show();
            foreach (var side in new[] { AngleBoxSideStyle.Closed, AngleBoxSideStyle.OpenLeft, AngleBoxSideStyle.OpenRight, AngleBoxSideStyle.OpenBoth })
            {
                box.SideStyle = side;
                // Captured after each SideStyle change; AffectsRender makes the box redraw with
                // its new sides.
                var frame = window.CaptureRenderedFrame()!;
                Assert.Equal(Colors.White, Pixel(frame, new Point(50, 15)));
                // The left slant runs from (0,30) to (8,0) and passes near x = 7.7 at y = 1, so
                // (1,1) is white only when the left side is open.
                Assert.Equal(side.HasFlag(AngleBoxSideStyle.OpenLeft), Pixel(frame, new Point(1, 1)) == Colors.White);
                // The right slant runs from (100,0) to (92,30) and passes near x = 92.5 at y = 28,
                // so (98,28) is white only when the right side is open.
                Assert.Equal(side.HasFlag(AngleBoxSideStyle.OpenRight), Pixel(frame, new Point(98, 28)) == Colors.White);
            }
        }
    }

    public class ToggleButtonThemeTests
    {
        [AvaloniaFact]
        public void Checked_toggle_button_shows_the_high_brush_on_screen()
        {
            var window = Window();
            var toggle = Find<ToggleButton>(window, t => "ToggleButton".Equals(t.Content));
            var box = Part<AngleBox>(toggle);
            Assert.Equal(new Thickness(14, 0, 14, 0), Part<Panel>(toggle, "PART_Margin").Margin);
            window.MouseMove(Centre(toggle, window));
            Assert.Same(Resource(window, "ThemeButtonHoveredBrush"), box.Background);

            // A press and release on the centre checks the toggle.
            Click(window, toggle);
            // Moving the pointer away ends the hover, so the hover brush cannot stand in for the
            // checked one.
            window.MouseMove(new Point(0, 0));
            Assert.True(toggle.IsChecked);
            var high = (ISolidColorBrush)Resource(window, "ThemeControlHighBrush")!;
            Assert.Same(high, box.Background);
            // x = 11 is inside the 14 px left inset and away from the text. It is also past the 4
            // px the left slant reaches at mid-height, so the pixel shows the box's own fill.
            var besideContent = toggle.TranslatePoint(new Point(11, toggle.Bounds.Height / 2), window)!.Value;
            Assert.Equal(high.Color, Pixel(window.CaptureRenderedFrame()!, besideContent));
        }

        [AvaloniaFact]
        public void Open_sides_of_a_toggle_button_take_7_px_of_padding()
        {
            // Built in a new window because the example has no open-sided toggle buttons; Show
            // applies the styles and templates, so the parts exist.
            var left = new ToggleButton { Classes = { "OpenLeft" } };
            var right = new ToggleButton { Classes = { "OpenRight" } };
            new Window { Content = new StackPanel { Children = { left, right } } }.Show();
            // Toggle buttons take 7 px on an open side where buttons take 10, and the 14 px inset
            // still stays only on the closed side.
            Assert.Equal((new Thickness(7, 2, 0, 2), AngleBoxSideStyle.OpenLeft, new Thickness(0, 0, 14, 0)),
                (left.Padding, Part<AngleBox>(left).SideStyle, Part<Panel>(left, "PART_Margin").Margin));
            Assert.Equal((new Thickness(0, 2, 7, 2), AngleBoxSideStyle.OpenRight, new Thickness(14, 0, 0, 0)),
                (right.Padding, Part<AngleBox>(right).SideStyle, Part<Panel>(right, "PART_Margin").Margin));
        }
    }

    public class ExpanderThemeTests
    {
        [AvaloniaFact]
        public void Expander_header_gets_the_theme_template_and_still_opens_and_closes()
        {
            var window = Window();
            var expander = Find<Expander>(window, e => !e.Classes.Contains("NoPad"));
            var toggle = Part<ToggleButton>(expander, "PART_toggle");
            // The toggle's only visual child must be the presenter from the header template,
            // carrying the header text and stretched.
            var header = Assert.IsType<ContentPresenter>(Assert.Single(toggle.GetVisualChildren()));
            Assert.Equal(("PART_ContentPresenter", "Expander", HorizontalAlignment.Stretch), (header.Name, header.Content, header.HorizontalContentAlignment));
            // The Padding reaches the presenter through its TemplateBinding.
            Assert.Equal(toggle.Padding, header.Padding);

            // Two clicks must open and then close the Expander, which shows the replaced template
            // still toggles it.
            Click(window, toggle);
            Assert.True(expander.IsExpanded);
            Click(window, toggle);
            Assert.False(expander.IsExpanded);

            var noPad = Part<ToggleButton>(Find<Expander>(window, e => e.Classes.Contains("NoPad")), "PART_toggle");
            // The NoPad class removes all header padding.
            Assert.Equal(new Thickness(0), noPad.Padding);
        }
    }

    public class DropDownThemeTests
    {
        [AvaloniaFact]
        public void Drop_down_opens_its_flyout_below_it_when_clicked()
        {
            var window = Window();
            // The first DropDown is the enabled one.
            var dropDown = Find<DropDown>(window, d => d.IsEnabled);
            var box = Part<AngleBox>(dropDown);
            Assert.Same(Resource(window, "ThemeControlMidBrush"), box.Background);

            var centre = Centre(dropDown, window);
            window.MouseMove(centre);
            Assert.Same(Resource(window, "ThemeButtonHoveredBrush"), box.Background);
            // MouseDown alone shows the pressed brush; the flyout is checked only after MouseUp
            // completes the click.
            window.MouseDown(centre, Avalonia.Input.MouseButton.Left);
            Assert.Same(Resource(window, "ThemeControlHighBrush"), box.Background);
            window.MouseUp(centre, Avalonia.Input.MouseButton.Left);
            Assert.True(dropDown.Flyout!.IsOpen);
            var firstItem = (MenuItem)((MenuFlyout)dropDown.Flyout).Items[0]!;
            // On screen, the first item's top must be at or below the DropDown's bottom edge, so
            // the flyout opens downwards.
            Assert.True(firstItem.PointToScreen(new Point(0, 0)).Y >= dropDown.PointToScreen(new Point(0, dropDown.Bounds.Height)).Y);
        }

        [AvaloniaFact]
        public void Disabled_drop_down_is_dimmed_and_does_not_open()
        {
            var window = Window();
            var dropDown = Find<DropDown>(window, d => !d.IsEnabled);
            Assert.Equal(Resource(window, "ThemeDisabledOpacity"), dropDown.Opacity);
            Assert.Equal(AngleBoxSideStyle.OpenLeft, Part<AngleBox>(dropDown).SideStyle);
            // The click lands on a disabled control, so the flyout must stay closed.
            Click(window, dropDown);
            Assert.False(dropDown.Flyout!.IsOpen);
        }
    }

    public class DungSpinnerThemeTests
    {
        [AvaloniaFact]
        public void Spinner_turns_on_its_own_in_red_in_a_centred_72_px_box()
        {
            var window = Window();
            var spinner = Find<DungSpinner>(window);
            var box = Find<Viewbox>(window, v => v.Classes.Contains("DungSpinnerBox"));
            // A 72 by 72 box scales the spinner's fixed 64 px by 72 / 64 = 1.125.
            Assert.Equal(new Size(72, 72), box.Bounds.Size);
            // The box's centre must sit in the middle of its parent, to one decimal place.
            Assert.Equal(box.GetVisualParent()!.Bounds.Width / 2, box.Bounds.Center.X, 1);

            // The first tick starts the animation and gives the starting progress.
            Tick();
            var first = spinner.AnimationProgress;
            Thread.Sleep(300);
            // A real pause of 300 ms followed by one more tick lets the animation clock move on.
            Tick();
            // Captured straight after the tick, so the frame matches the progress read below.
            var frame = window.CaptureRenderedFrame()!;
            // 0.3 s is a fifth of a turn.
            Assert.InRange((spinner.AnimationProgress - first + 1) % 1, 0.1, 0.5);

            // The ring's gap faces up-left before it turns, so the opposite way is always filled.
            var angle = (45 + spinner.AnimationProgress * 360) * System.Math.PI / 180;
            // 36 is the box's centre. A radius of 25 lies between the scaled radii 16 × 1.125 = 18
            // and 28 × 1.125 = 31.5, so the point falls on the ring.
            var onRing = box.TranslatePoint(new Point(36 + 25 * System.Math.Cos(angle), 36 + 25 * System.Math.Sin(angle)), window)!.Value;
            Assert.Equal(Color.FromUInt32(0xFFE23229), Pixel(frame, onRing));
        }
    }

    public class WindowThemeTests
    {
        [AvaloniaFact]
        public void Flip_button_turns_the_window_once_through_a_full_turn_in_a_second()
        {
            var window = Window();
            // The click adds the class to the window itself.
            Click(window, Find<Button>(window, b => "Do a flip".Equals(b.Content)));
            Assert.Contains("DoAFlip", window.Classes);
            Tick();
            // The render transform must be a group holding exactly one rotation; Single throws
            // otherwise.
            var turn = ((TransformGroup)window.RenderTransform!).Children.OfType<RotateTransform>().Single();
            // One tick in, the angle must lie between 1 and 359, so the turn is under way.
            Assert.InRange(turn.Angle, 1, 359);

            // After 1.1 s, longer than the one second the turn takes, the angle must be back at 0.
            Thread.Sleep(1100);
            Tick();
            Assert.Equal(0, turn.Angle);
        }
    }

    public class OverlayBoxThemeTests
    {
        [AvaloniaFact]
        public void Overlay_box_shows_its_content_on_the_theme_background_with_6_px_below()
        {
            var window = Window();
            // The window's own background is the same brush, so it is set apart here.
            window.Background = Brushes.Black;
            var overlay = Find<ContentControl>(window, c => c.Classes.Contains("OverlayBox"));
            var presenter = Part<ContentPresenter>(overlay, "PART_ContentPresenter");
            var background = (ISolidColorBrush)Resource(window, "ThemeBackgroundBrush")!;
            Assert.Same(background, presenter.Background);
            // There must be 6 px of padding below the content.
            Assert.Equal(new Thickness(0, 0, 0, 6), presenter.Padding);
            Assert.Equal("OverlayBox content", Assert.IsType<TextBlock>(presenter.Child).Text);

            // A point 3 px above the overlay's bottom lies inside that padding, below the text, so
            // only the presenter's background can show there.
            var belowContent = overlay.TranslatePoint(new Point(2, overlay.Bounds.Height - 3), window)!.Value;
            Assert.Equal(background.Color, Pixel(window.CaptureRenderedFrame()!, belowContent));
        }
    }
}
