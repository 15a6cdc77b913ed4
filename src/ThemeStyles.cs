/*
 * Builds Avalonia style sets in code for buttons, a spinner control, drop-downs and windows. Each
 * Build method appends styles to a Styles collection supplied by the caller. Each matching Create
 * method makes an empty collection, passes it to its Build method and returns it. The button and
 * drop-down builders attach control templates whose visual trees are built later by separate
 * builder types, through a context rooted at the collection being filled. In each builder, state
 * styles such as :pointerover and :pressed are added after the base style for the same control
 * type.
 */
using System;
using Avalonia;
using Avalonia.Animation;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Styling;
using SS14.Launcher.Views;

namespace CompiledAvaloniaXaml
{
    public partial class ThemeStyles
    {
        /// <summary>
        /// Adds styles in this order: the base Button style (template, padding 0,2,0,2, margin 1),
        /// the template's PART_Margin panel margin, three open-side class variants, then hover and
        /// pressed backgrounds. The variants come after the plain margin style, which in Avalonia's
        /// ordering lets them take precedence when both match.
        /// </summary>
        public static void BuildButtonTheme(IServiceProvider serviceProvider, Styles resources)
        {
            // The template factory needs a root object and a parent stack, which the caller's
            // provider need not have, so it is handed a context over that provider.
            var context = new XamlIlContext.Context<Styles>(serviceProvider, Array.Empty<object>(), BaseUri.OriginalString)
                { RootObject = resources, IntermediateRoot = resources };
            // OfType matches Button exactly, so types derived from Button get none of these
            // setters.
            var buttonStyle = new Style { Selector = Selectors.OfType(null, typeof(Button)) };
            // The factory runs ButtonTemplateBuilder.Build with the context each time the template
            // is applied, so every button gets its own tree.
            buttonStyle.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
            {
                Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(ButtonTemplateBuilder.Build, context)
            }));
            buttonStyle.Add(new Setter(TemplatedControl.PaddingProperty, new Thickness(0, 2, 0, 2)));
            buttonStyle.Add(new Setter(Layoutable.MarginProperty, new Thickness(1, 1, 1, 1)));
            resources.Add(buttonStyle);

            // Matches only a Panel named PART_Margin inside a Button's template, giving ordinary
            // buttons 14 units of inner space on the left and right.
            var marginStyle = new Style
            {
                Selector = Selectors.Name(
                    Selectors.OfType(Selectors.Template(Selectors.OfType(null, typeof(Button))), typeof(Panel)),
                    "PART_Margin")
            };
            marginStyle.Add(new Setter(Layoutable.MarginProperty, new Thickness(14, 0, 14, 0)));
            resources.Add(marginStyle);

            // OpenLeft, for example, pads the button 10 on the left and keeps the 14 inner margin
            // only on the right; OpenBoth drops the inner margin entirely and pads 10 on both
            // sides.
            AddOpenSideStyles(resources, "OpenLeft", new Thickness(10, 2, 0, 2), AngleBoxSideStyle.OpenLeft, new Thickness(0, 0, 14, 0));
            AddOpenSideStyles(resources, "OpenRight", new Thickness(0, 2, 10, 2), AngleBoxSideStyle.OpenRight, new Thickness(14, 0, 0, 0));
            AddOpenSideStyles(resources, "OpenBoth", new Thickness(10, 2, 10, 2), AngleBoxSideStyle.OpenBoth, new Thickness(0, 0, 0, 0));

            var hoverStyle = new Style
            {
                Selector = Selectors.Class(Selectors.OfType(null, typeof(Button)), ":pointerover")
            };
            // The brush is looked up by key at runtime and follows later changes to that resource,
            // so the key must exist in an ancestor's resources.
            hoverStyle.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("ThemeButtonHoveredBrush")));
            resources.Add(hoverStyle);

            var pressedStyle = new Style
            {
                Selector = Selectors.Class(Selectors.OfType(null, typeof(Button)), ":pressed")
            };
            pressedStyle.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("ThemeControlHighBrush")));
            resources.Add(pressedStyle);
        }

        /// <summary>
        /// Adds three styles for buttons carrying the given class: padding on the button itself,
        /// the side style of the AngleBox in its template, and the margin of the template's
        /// PART_Margin panel. The three selectors target different elements, so their order here
        /// does not matter.
        /// </summary>
        private static void AddOpenSideStyles(
            Styles resources,
            string className,
            Thickness padding,
            AngleBoxSideStyle sideStyle,
            Thickness innerMargin)
        {
            var paddingStyle = new Style
            {
                Selector = Selectors.Class(Selectors.OfType(null, typeof(Button)), className)
            };
            paddingStyle.Add(new Setter(TemplatedControl.PaddingProperty, padding));
            resources.Add(paddingStyle);

            var angleStyle = new Style
            {
                Selector = Selectors.OfType(
                    Selectors.Template(Selectors.Class(Selectors.OfType(null, typeof(Button)), className)),
                    typeof(AngleBox))
            };
            angleStyle.Add(new Setter(AngleBox.SideStyleProperty, sideStyle));
            resources.Add(angleStyle);

            var marginStyle = new Style
            {
                Selector = Selectors.Name(
                    Selectors.OfType(
                        Selectors.Template(Selectors.Class(Selectors.OfType(null, typeof(Button)), className)),
                        typeof(Panel)),
                    "PART_Margin")
            };
            marginStyle.Add(new Setter(Layoutable.MarginProperty, innerMargin));
            resources.Add(marginStyle);
        }

        /// <summary>
        /// Returns a new collection holding only the button styles.
        /// </summary>
        public static Styles CreateButtonTheme(IServiceProvider serviceProvider)
        {
            var resources = new Styles();
            BuildButtonTheme(serviceProvider, resources);
            return resources;
        }

        /// <summary>
        /// Styles the spinner by driving AnimationProgress from 0 to 1 every 1.5 seconds without
        /// end, and gives it a fixed fill. A Viewbox with the DungSpinnerBox class is set to a
        /// centred 72 by 72 box.
        /// </summary>
        public static void BuildDungSpinnerTheme(IServiceProvider serviceProvider, Styles resources)
        {
            var spinnerStyle = new Style { Selector = Selectors.OfType(null, typeof(DungSpinner)) };

            var animation = new Animation
            {
                Duration = TimeSpan.FromSeconds(1.5),
                IterationCount = IterationCount.Infinite
            };

            // Cues are fractions of the duration. With the default linear easing, progress is 0.5
            // at 0.75 seconds into each 1.5-second cycle.
            var startFrame = new KeyFrame { Cue = new Cue(0d) };
            startFrame.Setters.Add(new Setter(DungSpinner.AnimationProgressProperty, 0d));
            animation.Children.Add(startFrame);

            var endFrame = new KeyFrame { Cue = new Cue(1d) };
            endFrame.Setters.Add(new Setter(DungSpinner.AnimationProgressProperty, 1d));
            animation.Children.Add(endFrame);

            spinnerStyle.Animations.Add(animation);
            // The colour is a packed ARGB constant, so unlike the other themes' brushes it does
            // not follow resource changes.
            spinnerStyle.Add(new Setter(DungSpinner.FillProperty, new SolidColorBrush
            {
                Color = Color.FromUInt32(0xFFE23229u)
            }));
            resources.Add(spinnerStyle);

            // Viewbox scales its content to fit, so the spinner is drawn at 72 by 72 whatever its
            // own size.
            var boxStyle = new Style
            {
                Selector = Selectors.Class(Selectors.OfType(null, typeof(Viewbox)), "DungSpinnerBox")
            };
            boxStyle.Add(new Setter(Layoutable.WidthProperty, 72d));
            boxStyle.Add(new Setter(Layoutable.HeightProperty, 72d));
            boxStyle.Add(new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center));
            resources.Add(boxStyle);
        }

        /// <summary>
        /// Returns a new collection holding only the spinner styles.
        /// </summary>
        public static Styles CreateDungSpinnerTheme(IServiceProvider serviceProvider)
        {
            var resources = new Styles();
            BuildDungSpinnerTheme(serviceProvider, resources);
            return resources;
        }

        /// <summary>
        /// Adds the base DropDown style (mid background and template), then hover, pressed and
        /// disabled states, then AngleBox side styles for the OpenLeft and OpenRight classes.
        /// </summary>
        public static void BuildDropDownTheme(IServiceProvider serviceProvider, Styles resources)
        {
            // The template factory needs a root object and a parent stack, which the caller's
            // provider need not have, so it is handed a context over that provider.
            var context = new XamlIlContext.Context<Styles>(serviceProvider, Array.Empty<object>(), BaseUri.OriginalString)
                { RootObject = resources, IntermediateRoot = resources };
            var dropDownStyle = new Style
            {
                Selector = Selectors.OfType(null, typeof(DropDown))
            };
            dropDownStyle.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("ThemeControlMidBrush")));
            // As with buttons, DropDownTemplateBuilder.Build runs through the context each time
            // the template is applied.
            dropDownStyle.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
            {
                Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(DropDownTemplateBuilder.Build, context)
            }));
            resources.Add(dropDownStyle);

            var hoverStyle = new Style
            {
                Selector = Selectors.Class(Selectors.OfType(null, typeof(DropDown)), ":pointerover")
            };
            hoverStyle.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("ThemeButtonHoveredBrush")));
            resources.Add(hoverStyle);

            var pressedStyle = new Style
            {
                Selector = Selectors.Class(Selectors.OfType(null, typeof(DropDown)), ":pressed")
            };
            pressedStyle.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("ThemeControlHighBrush")));
            resources.Add(pressedStyle);

            var disabledStyle = new Style
            {
                Selector = Selectors.Class(Selectors.OfType(null, typeof(DropDown)), ":disabled")
            };
            // The resource found under this key must be a number, because it is assigned to
            // Opacity.
            disabledStyle.Add(new Setter(Visual.OpacityProperty, new DynamicResourceExtension("ThemeDisabledOpacity")));
            resources.Add(disabledStyle);

            // For drop-downs the open-side classes change only the AngleBox shape, leaving padding
            // and margins as they are.
            var openLeftStyle = new Style
            {
                Selector = Selectors.OfType(
                    Selectors.Template(Selectors.Class(Selectors.OfType(null, typeof(DropDown)), "OpenLeft")),
                    typeof(AngleBox))
            };
            openLeftStyle.Add(new Setter(AngleBox.SideStyleProperty, AngleBoxSideStyle.OpenLeft));
            resources.Add(openLeftStyle);

            var openRightStyle = new Style
            {
                Selector = Selectors.OfType(
                    Selectors.Template(Selectors.Class(Selectors.OfType(null, typeof(DropDown)), "OpenRight")),
                    typeof(AngleBox))
            };
            openRightStyle.Add(new Setter(AngleBox.SideStyleProperty, AngleBoxSideStyle.OpenRight));
            resources.Add(openRightStyle);
        }

        /// <summary>
        /// Returns a new collection holding only the drop-down styles.
        /// </summary>
        public static Styles CreateDropDownTheme(IServiceProvider serviceProvider)
        {
            var resources = new Styles();
            BuildDropDownTheme(serviceProvider, resources);
            return resources;
        }

        /// <summary>
        /// A window gets a one-second rotation from 0 to 360 degrees while it carries the DoAFlip
        /// class. Because 360 degrees is a full turn, it ends facing the way it started.
        /// </summary>
        public static void BuildWindowTheme(IServiceProvider serviceProvider, Styles resources)
        {
            var flipStyle = new Style
            {
                Selector = Selectors.Class(Selectors.OfType(null, typeof(Window)), "DoAFlip")
            };

            // No IterationCount is set, so the animation plays once each time the style starts to
            // apply rather than looping.
            var animation = new Animation { Duration = TimeSpan.FromSeconds(1) };

            var startFrame = new KeyFrame { Cue = new Cue(0d) };
            startFrame.Setters.Add(new Setter(RotateTransform.AngleProperty, 0d));
            animation.Children.Add(startFrame);

            var endFrame = new KeyFrame { Cue = new Cue(1d) };
            endFrame.Setters.Add(new Setter(RotateTransform.AngleProperty, 360d));
            animation.Children.Add(endFrame);

            flipStyle.Animations.Add(animation);
            resources.Add(flipStyle);
        }

        /// <summary>
        /// Returns a new collection holding only the window style.
        /// </summary>
        public static Styles CreateWindowTheme(IServiceProvider serviceProvider)
        {
            var resources = new Styles();
            BuildWindowTheme(serviceProvider, resources);
            return resources;
        }
    }
}
