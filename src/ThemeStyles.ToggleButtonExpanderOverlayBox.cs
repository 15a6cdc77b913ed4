/*
 * Builds three groups of Avalonia styles at runtime: a ToggleButton theme, an Expander theme that
 * restyles the expander's toggle part, and a single OverlayBox style for ContentControl. Each
 * Populate method opens a XAML context tied to its own resource singleton and resource URI, fills
 * a caller-supplied container, then closes the parent stack and completes the name scope. Each
 * Build method wraps this by creating an empty container first. Static values go straight into
 * setters, while brushes are resolved as dynamic resource bindings so they follow resource
 * changes. Control templates are not built here but are handed to separate builder delegates that
 * run when a template is applied.
 */
namespace CompiledAvaloniaXaml {
    using global::System;
    using global::System.ComponentModel;
    using global::Avalonia;
    using global::Avalonia.Controls;
    using global::Avalonia.Controls.Primitives;
    using global::Avalonia.Data;
    using global::Avalonia.Layout;
    using global::Avalonia.Markup.Xaml.MarkupExtensions;
    using global::Avalonia.Markup.Xaml.Templates;
    using global::Avalonia.Markup.Xaml.XamlIl.Runtime;
    using global::Avalonia.Styling;
    using global::SS14.Launcher.Views;
    
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class ThemeStyles {
        
        /// <summary>
        /// Fills the given Styles with the ToggleButton theme. Entries are appended, so calling it
        /// twice on the same collection duplicates them. Later styles in the collection win over
        /// earlier ones of equal specificity, so the order below decides which padding, margin and
        /// background a button ends up with.
        /// </summary>
        public static void PopulateToggleButtonTheme(IServiceProvider serviceProvider, Styles styles) {
            // The context carries the service provider, the resource singleton passed as an extra
            // parent object, and the base URI used to resolve relative resources.
            XamlIlContext.Context<Styles> context = new XamlIlContext.Context<Styles>(serviceProvider, new object[] { ToggleButtonResources.Singleton }, "avares://SS14.Launcher/Theme/ThemeToggleButton.xaml");
            context.RootObject = styles;
            context.IntermediateRoot = styles;
            // The root is pushed first and popped last. Every push inside is paired with a pop, so
            // the stack is balanced on return.
            context.PushParent(styles);

            // Base look for every ToggleButton: its template, a vertical padding of 2, and a
            // 1-pixel margin on all sides.
            Style baseStyle = new Style() {
                Selector = Selectors.OfType(null, typeof(ToggleButton))};
            // The template content is a deferred factory. ToggleButtonTemplateBuilder.Build runs
            // with the captured context each time the template is instantiated, not now.
            baseStyle.Add(new Setter() {
                        Property = TemplatedControl.TemplateProperty, Value = new ControlTemplate() {
                            Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(ToggleButtonTemplateBuilder.Build, context)}});
            baseStyle.Add(new Setter() {
                        Property = TemplatedControl.PaddingProperty, Value = new Thickness(0, 2, 0, 2)});
            baseStyle.Add(new Setter() {
                        Property = Layoutable.MarginProperty, Value = new Thickness(1, 1, 1, 1)});
            styles.Add(baseStyle);

            // Targets the Panel named PART_Margin inside a ToggleButton's template, giving it 14
            // pixels left and right (Thickness order is left, top, right, bottom).
            Style marginStyle = new Style() {
                        Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.OfType(null, typeof(ToggleButton))), typeof(Panel)), "PART_Margin")};
            marginStyle.Add(new Setter() {
                        Property = Layoutable.MarginProperty, Value = new Thickness(14, 0, 14, 0)});
            styles.Add(marginStyle);

            // For the OpenLeft class the padding becomes (7, 2, 0, 2). Because it is added after
            // the base style, it replaces the base padding of (0, 2, 0, 2).
            Style openLeftStyle = new Style() {
                        Selector = Selectors.Class(Selectors.OfType(null, typeof(ToggleButton)), "OpenLeft")};
            openLeftStyle.Add(new Setter() {
                        Property = TemplatedControl.PaddingProperty, Value = new Thickness(7, 2, 0, 2)});
            styles.Add(openLeftStyle);

            // Inside an OpenLeft button's template, any AngleBox gets its side style switched to
            // OpenLeft.
            Style openLeftBoxStyle = new Style() {
                        Selector = Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.OfType(null, typeof(ToggleButton)), "OpenLeft")), typeof(AngleBox))};
            openLeftBoxStyle.Add(new Setter() {
                        Property = AngleBox.SideStyleProperty, Value = AngleBoxSideStyle.OpenLeft});
            styles.Add(openLeftBoxStyle);

            // PART_Margin in an OpenLeft button keeps only the right inset. The general (14, 0,
            // 14, 0) becomes (0, 0, 14, 0), so the open side has no gap.
            Style openLeftMarginStyle = new Style() {
                        Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.OfType(null, typeof(ToggleButton)), "OpenLeft")), typeof(Panel)), "PART_Margin")};
            openLeftMarginStyle.Add(new Setter() {
                        Property = Layoutable.MarginProperty, Value = new Thickness(0, 0, 14, 0)});
            styles.Add(openLeftMarginStyle);

            // OpenRight mirrors OpenLeft: padding (0, 2, 7, 2), AngleBox set to OpenRight, and
            // PART_Margin reduced to (14, 0, 0, 0).
            Style openRightStyle = new Style() {
                        Selector = Selectors.Class(Selectors.OfType(null, typeof(ToggleButton)), "OpenRight")};
            openRightStyle.Add(new Setter() {
                        Property = TemplatedControl.PaddingProperty, Value = new Thickness(0, 2, 7, 2)});
            styles.Add(openRightStyle);

            Style openRightBoxStyle = new Style() {
                        Selector = Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.OfType(null, typeof(ToggleButton)), "OpenRight")), typeof(AngleBox))};
            openRightBoxStyle.Add(new Setter() {
                        Property = AngleBox.SideStyleProperty, Value = AngleBoxSideStyle.OpenRight});
            styles.Add(openRightBoxStyle);

            Style openRightMarginStyle = new Style() {
                        Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.OfType(null, typeof(ToggleButton)), "OpenRight")), typeof(Panel)), "PART_Margin")};
            openRightMarginStyle.Add(new Setter() {
                        Property = Layoutable.MarginProperty, Value = new Thickness(14, 0, 0, 0)});
            styles.Add(openRightMarginStyle);

            // The pseudo-class styles set Background from dynamic resources. Each pushes its style
            // and setter as parents so the resource extension can find its target.
            Style pointerOverStyle = new Style();
            context.PushParent(pointerOverStyle);
            pointerOverStyle.Selector = Selectors.Class(Selectors.OfType(null, typeof(ToggleButton)), ":pointerover");
            Setter pointerOverSetter = new Setter();
            context.PushParent(pointerOverSetter);
            pointerOverSetter.Property = TemplatedControl.BackgroundProperty;
            DynamicResourceExtension hoveredBrush = new DynamicResourceExtension("ThemeButtonHoveredBrush");
            // ProvideTargetProperty tells the extension it is filling Setter.Value, so it returns
            // a binding rather than a fixed brush. It is cleared right after so later values are
            // not treated as setter targets.
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            IBinding hoveredBinding = hoveredBrush.ProvideValue(context);
            context.ProvideTargetProperty = null;
            pointerOverSetter.Value = hoveredBinding;
            context.PopParent();
            pointerOverStyle.Add(pointerOverSetter);
            context.PopParent();
            styles.Add(pointerOverStyle);

            // Pressed and checked both use ThemeControlHighBrush. Because they come after the
            // pointer-over style, a pressed or checked button that is also hovered shows the high
            // brush, not the hovered one.
            Style pressedStyle = new Style();
            context.PushParent(pressedStyle);
            pressedStyle.Selector = Selectors.Class(Selectors.OfType(null, typeof(ToggleButton)), ":pressed");
            Setter pressedSetter = new Setter();
            context.PushParent(pressedSetter);
            pressedSetter.Property = TemplatedControl.BackgroundProperty;
            DynamicResourceExtension pressedBrush = new DynamicResourceExtension("ThemeControlHighBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            IBinding pressedBinding = pressedBrush.ProvideValue(context);
            context.ProvideTargetProperty = null;
            pressedSetter.Value = pressedBinding;
            context.PopParent();
            pressedStyle.Add(pressedSetter);
            context.PopParent();
            styles.Add(pressedStyle);

            Style checkedStyle = new Style();
            context.PushParent(checkedStyle);
            checkedStyle.Selector = Selectors.Class(Selectors.OfType(null, typeof(ToggleButton)), ":checked");
            Setter checkedSetter = new Setter();
            context.PushParent(checkedSetter);
            checkedSetter.Property = TemplatedControl.BackgroundProperty;
            DynamicResourceExtension checkedBrush = new DynamicResourceExtension("ThemeControlHighBrush");
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            IBinding checkedBinding = checkedBrush.ProvideValue(context);
            context.ProvideTargetProperty = null;
            checkedSetter.Value = checkedBinding;
            context.PopParent();
            checkedStyle.Add(checkedSetter);
            context.PopParent();
            styles.Add(checkedStyle);

            // Pops the root pushed at the start.
            context.PopParent();
            // Marks the name scope complete once every element has been added.
            context.AvaloniaNameScope.Complete();
        }
        
        /// <summary>
        /// Convenience entry that returns a fresh Styles holding only the ToggleButton theme.
        /// </summary>
        public static Styles BuildToggleButtonTheme(IServiceProvider serviceProvider) {
            Styles styles = new Styles();
            ThemeStyles.PopulateToggleButtonTheme(serviceProvider, styles);
            return styles;
        }
        
        /// <summary>
        /// Fills the given Styles with the Expander theme. It uses its own resource singleton and
        /// URI but the same context pattern as the ToggleButton theme.
        /// </summary>
        public static void PopulateExpanderTheme(IServiceProvider serviceProvider, Styles styles) {
            XamlIlContext.Context<Styles> context = new XamlIlContext.Context<Styles>(serviceProvider, new object[] { ExpanderResources.Singleton }, "avares://SS14.Launcher/Theme/ThemeExpander.xaml");
            context.RootObject = styles;
            context.IntermediateRoot = styles;
            context.PushParent(styles);

            Style toggleStyle = new Style();
            context.PushParent(toggleStyle);
            // Matches the ToggleButton named PART_toggle inside an Expander's template and swaps
            // its template. The style, setter and template are each pushed as parents while being
            // built.
            toggleStyle.Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.OfType(null, typeof(Expander))), typeof(ToggleButton)), "PART_toggle");
            Setter templateSetter = new Setter();
            context.PushParent(templateSetter);
            templateSetter.Property = TemplatedControl.TemplateProperty;
            ControlTemplate template = new ControlTemplate();
            context.PushParent(template);
            // ExpanderTemplateBuilder.Build produces the toggle's visual tree lazily each time the
            // template is applied.
            template.Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(ExpanderTemplateBuilder.Build, context);
            context.PopParent();
            templateSetter.Value = template;
            context.PopParent();
            toggleStyle.Add(templateSetter);
            context.PopParent();
            styles.Add(toggleStyle);

            // For Expanders with the NoPad class, the same toggle part gets zero padding on all
            // sides.
            Style noPadStyle = new Style() {
                        Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.OfType(null, typeof(Expander)), "NoPad")), typeof(ToggleButton)), "PART_toggle")};
            noPadStyle.Add(new Setter() {
                        Property = TemplatedControl.PaddingProperty, Value = new Thickness(0, 0, 0, 0)});
            styles.Add(noPadStyle);

            context.PopParent();
            context.AvaloniaNameScope.Complete();
        }
        
        /// <summary>
        /// Returns a fresh Styles holding only the Expander theme.
        /// </summary>
        public static Styles BuildExpanderTheme(IServiceProvider serviceProvider) {
            Styles styles = new Styles();
            ThemeStyles.PopulateExpanderTheme(serviceProvider, styles);
            return styles;
        }
        
        /// <summary>
        /// Unlike the other two, this fills a single Style rather than a Styles collection, and it
        /// overwrites any selector the style already had.
        /// </summary>
        public static void PopulateOverlayBoxTheme(IServiceProvider serviceProvider, Style style) {
            XamlIlContext.Context<Style> context = new XamlIlContext.Context<Style>(serviceProvider, new object[] { OverlayBoxResources.Singleton }, "avares://SS14.Launcher/Theme/ThemeOverlayBox.xaml");
            context.RootObject = style;
            context.IntermediateRoot = style;
            context.PushParent(style);
            // Applies to any ContentControl carrying the OverlayBox class.
            style.Selector = Selectors.Class(Selectors.OfType(null, typeof(ContentControl)), "OverlayBox");

            Setter templateSetter = new Setter();
            context.PushParent(templateSetter);
            templateSetter.Property = TemplatedControl.TemplateProperty;
            ControlTemplate template = new ControlTemplate();
            context.PushParent(template);
            // OverlayBoxTemplateBuilder.Build supplies the template's content lazily when the
            // template is applied.
            template.Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(OverlayBoxTemplateBuilder.Build, context);
            context.PopParent();
            templateSetter.Value = template;
            context.PopParent();
            style.Add(templateSetter);

            Setter backgroundSetter = new Setter();
            context.PushParent(backgroundSetter);
            backgroundSetter.Property = TemplatedControl.BackgroundProperty;
            // Here the resource key is set through the property instead of the constructor. The
            // result is the same dynamic lookup, this time of ThemeBackgroundBrush.
            DynamicResourceExtension backgroundBrush = new DynamicResourceExtension();
            backgroundBrush.ResourceKey = "ThemeBackgroundBrush";
            context.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
            IBinding backgroundBinding = backgroundBrush.ProvideValue(context);
            context.ProvideTargetProperty = null;
            backgroundSetter.Value = backgroundBinding;
            context.PopParent();
            style.Add(backgroundSetter);

            // Padding only at the bottom: (0, 0, 0, 6).
            style.Add(new Setter() {
                        Property = TemplatedControl.PaddingProperty, Value = new Thickness(0, 0, 0, 6)});
            context.PopParent();
            context.AvaloniaNameScope.Complete();
        }
        
        /// <summary>
        /// Returns a new Style configured as the OverlayBox theme.
        /// </summary>
        public static Style BuildOverlayBoxTheme(IServiceProvider serviceProvider) {
            Style style = new Style();
            ThemeStyles.PopulateOverlayBoxTheme(serviceProvider, style);
            return style;
        }
    }
}
