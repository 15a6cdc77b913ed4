/*
 * Builds a theme as an Avalonia Styles collection. The theme is a set of palette resources plus
 * selector-based styles for text, panels, tabs, buttons, separators and scroll bars.
 * PopulateStyles first writes the palette into the collection's resources and then appends the
 * styles. Most styles look up those palette entries by key through DynamicResourceExtension, so
 * the resource keys and the style lookups must stay spelled alike. CreateStyles is the entry point
 * that makes a fresh collection and fills it. A caller that already owns a Styles instance can
 * call PopulateStyles directly to fill that one instead.
 */
using System;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Styling;

namespace CompiledAvaloniaXaml
{
    public partial class ThemeStyles
    {
        /// <summary>
        /// Base for the relative font path used in the Window style; the font asset is resolved
        /// against this avares URI rather than against the caller's location.
        /// </summary>
        private static readonly Uri BaseUri = new("avares://SS14.Launcher/Theme/Theme.xaml");

        /// <summary>
        /// Mutates rootInstance in place, so calling it twice on the same collection appends every
        /// style a second time.
        /// </summary>
        public static void PopulateStyles(IServiceProvider provider, Styles rootInstance)
        {
            // The theme's palette. An app's own resources are looked up before these, so it can
            // override any key.
            rootInstance.Resources["ThemeNanoGoldBrush"] = new SolidColorBrush(Color.FromUInt32(0xFFA88B5E));
            rootInstance.Resources["ThemeSubTextBrush"] = new SolidColorBrush(Color.FromUInt32(0xFF8C8C96));
            rootInstance.Resources["SenseLineHorizontalBrush"] = new SolidColorBrush(Color.FromUInt32(0xFF3E6C45));
            rootInstance.Resources["ThemeTabItemHoveredBrush"] = new SolidColorBrush(Color.FromUInt32(0xFF3A3A44));
            rootInstance.Resources["ThemeTabItemSelectedBrush"] = new SolidColorBrush(Color.FromUInt32(0xFF4A4A5C));
            rootInstance.Resources["ThemeButtonHoveredBrush"] = new SolidColorBrush(Color.FromUInt32(0xFF575B7F));
            // Stored as a Color, not a brush, because the separator brush built further down binds
            // its Color property to this key.
            rootInstance.Resources["ThemeListSeparatorColor"] = Color.FromUInt32(0xFF3C3C46);

            // The three heading classes differ only in font size (30, 20, 15); all share the gold
            // brush and bold weight.
            rootInstance.Add(new Style(x => x.OfType<TextBlock>().Class("NanoHeading"))
            {
                Setters =
                {
                    new Setter(TextBlock.ForegroundProperty, new DynamicResourceExtension("ThemeNanoGoldBrush")),
                    new Setter(TextBlock.FontWeightProperty, FontWeight.Bold),
                    new Setter(TextBlock.FontSizeProperty, 30d),
                }
            });

            rootInstance.Add(new Style(x => x.OfType<TextBlock>().Class("NanoHeadingMedium"))
            {
                Setters =
                {
                    new Setter(TextBlock.ForegroundProperty, new DynamicResourceExtension("ThemeNanoGoldBrush")),
                    new Setter(TextBlock.FontWeightProperty, FontWeight.Bold),
                    new Setter(TextBlock.FontSizeProperty, 20d),
                }
            });

            rootInstance.Add(new Style(x => x.OfType<TextBlock>().Class("NanoHeadingSmall"))
            {
                Setters =
                {
                    new Setter(TextBlock.ForegroundProperty, new DynamicResourceExtension("ThemeNanoGoldBrush")),
                    new Setter(TextBlock.FontWeightProperty, FontWeight.Bold),
                    new Setter(TextBlock.FontSizeProperty, 15d),
                }
            });

            rootInstance.Add(new Style(x => x.OfType<TextBlock>().Class("SubText"))
            {
                Setters =
                {
                    new Setter(TextBlock.ForegroundProperty, new DynamicResourceExtension("ThemeSubTextBrush")),
                }
            });

            // The pattern after the path selects every .ttf in that folder and then picks the
            // family named after the '#'.
            rootInstance.Add(new Style(x => x.OfType<Window>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.FontFamilyProperty,
                        new FontFamily(BaseUri, "/Assets/Fonts/noto_sans/*.ttf#Noto Sans")),
                }
            });

            rootInstance.Add(new Style(x => x.OfType<Panel>().Class("GoldLineHorizontal"))
            {
                Setters =
                {
                    new Setter(Panel.BackgroundProperty, new DynamicResourceExtension("ThemeNanoGoldBrush")),
                    new Setter(Layoutable.MinHeightProperty, 2d),
                }
            });

            rootInstance.Add(new Style(x => x.OfType<Panel>().Class("SenseLineHorizontal"))
            {
                Setters =
                {
                    new Setter(Panel.BackgroundProperty, new DynamicResourceExtension("SenseLineHorizontalBrush")),
                    new Setter(Layoutable.MinHeightProperty, 2d),
                }
            });

            // Reaches into an Expander's template and stretches the content of its toggle part,
            // but only when the Expander expands downward.
            rootInstance.Add(new Style(x => x.OfType<Expander>()
                .PropertyEquals(Expander.ExpandDirectionProperty, ExpandDirection.Down)
                .Template().OfType<ToggleButton>().Name("PART_toggle"))
            {
                Setters =
                {
                    new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch),
                }
            });

            // Unlike the other panel lines, this brush is built inline rather than looked up by
            // key, so overriding a resource cannot restyle it.
            rootInstance.Add(new Style(x => x.OfType<Panel>().Class("ScrollViewerSep"))
            {
                Setters =
                {
                    new Setter(Panel.BackgroundProperty, new SolidColorBrush { Color = Color.FromUInt32(0xFF2E2E35) }),
                    new Setter(Layoutable.MinHeightProperty, 1d),
                }
            });

            // Colours the tab template's ContentPresenter on hover; the :selected styles below are
            // added later and repeat the selected brush for combined states, so a selected tab
            // keeps its selected background even while hovered or focused.
            rootInstance.Add(new Style(x => x.OfType<TabItem>().Class(":pointerover")
                .Template().OfType<ContentPresenter>())
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, new DynamicResourceExtension("ThemeTabItemHoveredBrush")),
                }
            });

            rootInstance.Add(new Style(x => x.OfType<TabItem>().Class(":selected")
                .Template().OfType<ContentPresenter>())
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, new DynamicResourceExtension("ThemeTabItemSelectedBrush")),
                }
            });

            rootInstance.Add(new Style(x => x.OfType<TabItem>().Class(":selected").Class(":focus")
                .Template().OfType<ContentPresenter>())
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, new DynamicResourceExtension("ThemeTabItemSelectedBrush")),
                }
            });

            rootInstance.Add(new Style(x => x.OfType<TabItem>().Class(":selected").Class(":pointerover")
                .Template().OfType<ContentPresenter>())
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, new DynamicResourceExtension("ThemeTabItemSelectedBrush")),
                }
            });

            rootInstance.Add(new Style(x => x.OfType<TabItem>().Class(":selected").Class(":focus").Class(":pointerover")
                .Template().OfType<ContentPresenter>())
            {
                Setters =
                {
                    new Setter(ContentPresenter.BackgroundProperty, new DynamicResourceExtension("ThemeTabItemSelectedBrush")),
                }
            });

            // Child() matches only TextBlocks that are direct children of a BigButton, so a
            // TextBlock nested inside another panel in the button keeps its normal size.
            rootInstance.Add(new Style(x => x.OfType<Button>().Class("BigButton").Child().OfType<TextBlock>())
            {
                Setters =
                {
                    new Setter(TextBlock.FontSizeProperty, 20d),
                }
            });

            // A single brush instance is shared by every VerticalSeparator rectangle, so binding
            // its colour once restyles them all.
            var separatorBrush = new SolidColorBrush();
            // Binding to the resource observable means a later change to ThemeListSeparatorColor,
            // including an override found earlier in the lookup, updates the brush without
            // rebuilding the styles.
            separatorBrush.Bind(SolidColorBrush.ColorProperty, rootInstance.GetResourceObservable("ThemeListSeparatorColor"));

            // Gives the separator a fixed width of 2 and 4 units of space above and below, so it
            // stops short of the row edges.
            rootInstance.Add(new Style(x => x.OfType<Rectangle>().Class("VerticalSeparator"))
            {
                Setters =
                {
                    new Setter(Shape.FillProperty, separatorBrush),
                    new Setter(Layoutable.WidthProperty, 2d),
                    new Setter(Layoutable.MarginProperty, new Avalonia.Thickness(0, 4, 0, 4)),
                }
            });

            // Applies to every ScrollBar, not one carrying a class, pushing each bar 4 units away
            // from whatever sits to its left.
            rootInstance.Add(new Style(x => x.OfType<ScrollBar>())
            {
                Setters =
                {
                    new Setter(Layoutable.MarginProperty, new Avalonia.Thickness(4, 0, 0, 0)),
                }
            });
        }

        /// <summary>
        /// Convenience factory for a complete, ready-to-use theme; the provider is passed straight
        /// through to PopulateStyles.
        /// </summary>
        public static Styles CreateStyles(IServiceProvider provider)
        {
            // A new, empty collection, so nothing from an earlier call carries over.
            var rootInstance = new Styles();
            PopulateStyles(provider, rootInstance);
            return rootInstance;
        }
    }
}
