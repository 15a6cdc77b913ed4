using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

namespace SS14.Launcher.Views
{
    /// <summary>The sides of an AngleBox that are drawn straight instead of slanted.</summary>
    [Flags]
    public enum AngleBoxSideStyle
    {
        Closed = 0,
        OpenLeft = 1,
        OpenRight = 2,
        OpenBoth = OpenLeft | OpenRight,
    }

    /// <summary>
    /// Fills its bounds with Background. A closed left side is slanted, cutting the top-left
    /// corner, and a closed right side the bottom-right one; open sides are straight, so open
    /// boxes sit flush against each other.
    /// </summary>
    public class AngleBox : Control
    {
        private const double SlantWidth = 8;

        public static readonly StyledProperty<AngleBoxSideStyle> SideStyleProperty =
            AvaloniaProperty.Register<AngleBox, AngleBoxSideStyle>(nameof(SideStyle));

        public static readonly StyledProperty<IBrush> BackgroundProperty =
            Border.BackgroundProperty.AddOwner<AngleBox>();

        static AngleBox()
        {
            AffectsRender<AngleBox>(SideStyleProperty, BackgroundProperty);
        }

        public AngleBoxSideStyle SideStyle
        {
            get => GetValue(SideStyleProperty);
            set => SetValue(SideStyleProperty, value);
        }

        public IBrush Background
        {
            get => GetValue(BackgroundProperty);
            set => SetValue(BackgroundProperty, value);
        }

        public override void Render(DrawingContext context)
        {
            var (width, height) = (Bounds.Width, Bounds.Height);
            var left = SideStyle.HasFlag(AngleBoxSideStyle.OpenLeft) ? 0 : SlantWidth;
            var right = SideStyle.HasFlag(AngleBoxSideStyle.OpenRight) ? 0 : SlantWidth;

            var geometry = new StreamGeometry();
            using (var geometryContext = geometry.Open())
            {
                geometryContext.BeginFigure(new Point(left, 0), true);
                geometryContext.LineTo(new Point(width, 0));
                geometryContext.LineTo(new Point(width - right, height));
                geometryContext.LineTo(new Point(0, height));
                geometryContext.EndFigure(true);
            }

            context.DrawGeometry(Background, null, geometry);
        }
    }
}
