/*
 * Draws a spinner ring at a fixed 64 by 64 size, turned about its centre by AnimationProgress full
 * turns. A change to AnimationProgress or Fill triggers a redraw, so whatever animates the
 * progress drives the motion.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

namespace SS14.Launcher.Views
{
    /// <summary>
    /// A three-quarter ring drawn in Fill and turned by AnimationProgress times a full turn. It
    /// measures to a fixed size, so a Viewbox scales it.
    /// </summary>
    public class DungSpinner : Control
    {
        private const double SideLength = 64;

        /// <summary>
        /// An outer arc of radius 28 and an inner arc of radius 16, both centred on (32,32). The
        /// open quarter lies between the top point (32,4) and the left point (4,32), which is the
        /// upper left.
        /// </summary>
        private static readonly Geometry Ring = Geometry.Parse("M32,4 A28,28 0 1 1 4,32 L16,32 A16,16 0 1 0 32,16 Z");

        public static readonly StyledProperty<double> AnimationProgressProperty =
            AvaloniaProperty.Register<DungSpinner, double>(nameof(AnimationProgress));

        public static readonly StyledProperty<IBrush> FillProperty =
            AvaloniaProperty.Register<DungSpinner, IBrush>(nameof(Fill));

        static DungSpinner()
        {
            AffectsRender<DungSpinner>(AnimationProgressProperty, FillProperty);
        }

        public double AnimationProgress
        {
            get => GetValue(AnimationProgressProperty);
            set => SetValue(AnimationProgressProperty, value);
        }

        public IBrush Fill
        {
            get => GetValue(FillProperty);
            set => SetValue(FillProperty, value);
        }

        /// <summary>
        /// The available size is ignored.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize) => new(SideLength, SideLength);

        public override void Render(DrawingContext context)
        {
            var centre = Matrix.CreateTranslation(SideLength / 2, SideLength / 2);
            // A progress of 0.25 gives π/2, a quarter turn. A progress of 1 gives a full turn,
            // which looks the same as 0.
            var turn = Matrix.CreateRotation(AnimationProgress * 2 * Math.PI);
            // Moves the centre (32,32) to the origin, rotates, then moves it back, so the ring
            // spins in place and not about its top-left corner.
            using (context.PushTransform(centre.Invert() * turn * centre))
                context.DrawGeometry(Fill, null, Ring);
        }
    }
}
