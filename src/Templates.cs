/*
 * Builds the visual trees that serve as control templates. Each Build makes new controls and ties
 * them to the templated control with TemplateBindings. Values set on the Button, DropDown,
 * Expander toggle or OverlayBox, such as content, padding, background and alignment, flow through
 * those bindings into the parts. Styles and tests look the parts up by their PART_ names. The two
 * empty subclasses reuse their base's static Build unchanged.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using SS14.Launcher.Views;

namespace CompiledAvaloniaXaml
{
    /// <summary>
    /// The Button and ToggleButton template: an AngleBox drawing the Background, and over it
    /// PART_Margin holding PART_ContentPresenter.
    /// </summary>
    internal class ButtonTemplateBuilder
    {
        /// <summary>
        /// A new tree is built on each call because a control can sit in only one visual tree at a
        /// time.
        /// </summary>
        public static object Build(IServiceProvider serviceProvider)
        {
            var presenter = new ContentPresenter
            {
                Name = "PART_ContentPresenter",
                [!ContentPresenter.ContentProperty] = new TemplateBinding(ContentControl.ContentProperty),
                [!ContentPresenter.PaddingProperty] = new TemplateBinding(TemplatedControl.PaddingProperty),
                [!ContentPresenter.HorizontalContentAlignmentProperty] = new TemplateBinding(ContentControl.HorizontalContentAlignmentProperty),
                [!ContentPresenter.VerticalContentAlignmentProperty] = new TemplateBinding(ContentControl.VerticalContentAlignmentProperty),
            };
            // A Panel's children share its whole area and are drawn in order. The AngleBox is
            // therefore painted first, with the content on top of it. Nothing here sets the
            // AngleBox's SideStyle, and the tests expect the PART_Margin inset to change with the
            // open-side classes, so both are left for styles to set.
            return new Panel
            {
                Children =
                {
                    new AngleBox { [!AngleBox.BackgroundProperty] = new TemplateBinding(TemplatedControl.BackgroundProperty) },
                    new Panel { Name = "PART_Margin", Children = { presenter } },
                }
            };
        }
    }

    /// <summary>
    /// It adds nothing, so ToggleButtonTemplateBuilder.Build resolves to the inherited static
    /// method and returns the same tree as a Button.
    /// </summary>
    internal class ToggleButtonTemplateBuilder : ButtonTemplateBuilder
    {
    }

    /// <summary>
    /// The DropDown template: an AngleBox drawing the Background, the content and a down arrow.
    /// </summary>
    internal class DropDownTemplateBuilder
    {
        public static object Build(IServiceProvider serviceProvider)
        {
            // Unlike the Button template, it binds no content alignments; the presenter centres
            // itself vertically.
            var presenter = new ContentPresenter
            {
                Name = "PART_ContentPresenter",
                VerticalAlignment = VerticalAlignment.Center,
                [!ContentPresenter.ContentProperty] = new TemplateBinding(ContentControl.ContentProperty),
                [!ContentPresenter.PaddingProperty] = new TemplateBinding(TemplatedControl.PaddingProperty),
            };
            // A downward triangle 8 px wide and 4 px tall, 6 px clear of the content, filled with
            // the control's Foreground so it follows the text colour.
            var arrow = new Path
            {
                Data = Geometry.Parse("M0,0 L8,0 L4,4 Z"),
                Margin = new Thickness(6, 0, 0, 0),
                VerticalAlignment = VerticalAlignment.Center,
                [!Shape.FillProperty] = new TemplateBinding(TemplatedControl.ForegroundProperty),
            };
            // The arrow is docked right and added before the presenter. A DockPanel lets its last
            // child fill the space that remains, so the content takes the width to the arrow's
            // left.
            DockPanel.SetDock(arrow, Dock.Right);
            // Here the 14 px inset on each side is a fixed margin, not something a style can
            // change by class.
            return new Panel
            {
                Children =
                {
                    new AngleBox { [!AngleBox.BackgroundProperty] = new TemplateBinding(TemplatedControl.BackgroundProperty) },
                    new DockPanel { Margin = new Thickness(14, 0, 14, 0), Children = { arrow, presenter } },
                }
            };
        }
    }

    /// <summary>
    /// The template of an Expander's header toggle and of an OverlayBox: PART_ContentPresenter
    /// drawing the Background behind the content, with the Padding and horizontal alignment.
    /// </summary>
    internal class ExpanderTemplateBuilder
    {
        /// <summary>
        /// Returns the presenter alone, with no AngleBox, so the presenter itself paints the
        /// Background as a plain rectangle behind the padded content.
        /// </summary>
        public static object Build(IServiceProvider serviceProvider)
        {
            var presenter = new ContentPresenter
            {
                Name = "PART_ContentPresenter",
                [!ContentPresenter.ContentProperty] = new TemplateBinding(ContentControl.ContentProperty),
                [!ContentPresenter.BackgroundProperty] = new TemplateBinding(TemplatedControl.BackgroundProperty),
                [!ContentPresenter.PaddingProperty] = new TemplateBinding(TemplatedControl.PaddingProperty),
                [!ContentPresenter.HorizontalContentAlignmentProperty] = new TemplateBinding(ContentControl.HorizontalContentAlignmentProperty),
            };
            return presenter;
        }
    }

    /// <summary>
    /// Adds nothing, so an OverlayBox gets exactly the Expander header tree.
    /// </summary>
    internal class OverlayBoxTemplateBuilder : ExpanderTemplateBuilder
    {
    }
}
