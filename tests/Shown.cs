using System;
using System.Linq;
using System.Runtime.InteropServices;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Example;

[assembly: AvaloniaTestApplication(typeof(Tests.Shown))]

namespace Tests
{
    /// <summary>The example's App under the headless platform, drawn with Skia, and what the tests read off it.</summary>
    public static class Shown
    {
        // The headless drawing stub can't load the theme's Noto Sans, so Skia draws.
        public static AppBuilder BuildAvaloniaApp() => AppBuilder.Configure<App>()
            .UseSkia()
            .UseHeadless(new AvaloniaHeadlessPlatformOptions { UseHeadlessDrawing = false });

        public static MainWindow Window()
        {
            var window = new MainWindow();
            window.Show();
            return window;
        }

        /// <summary>A resource as the control's theme variant resolves it.</summary>
        public static object Resource(Control control, string key) => control.FindResource(control.ActualThemeVariant, key);

        /// <summary>One tick of the render timer, and the animation and layout work it queues.</summary>
        public static void Tick()
        {
            AvaloniaHeadlessPlatform.ForceRenderTimerTick();
            Dispatcher.UIThread.RunJobs();
        }

        public static T Find<T>(Visual root, Func<T, bool> match = null) where T : Visual =>
            root.GetVisualDescendants().OfType<T>().First(found => match == null || match(found));

        /// <summary>A part of the control's own template.</summary>
        public static T Part<T>(Control control, string name = null) where T : Control =>
            Find<T>(control, part => part.TemplatedParent == control && (name == null || part.Name == name));

        public static Point Centre(Visual visual, Visual window) =>
            visual.TranslatePoint(new Point(visual.Bounds.Width / 2, visual.Bounds.Height / 2), window)!.Value;

        public static void Click(Window window, Visual visual)
        {
            var centre = Centre(visual, window);
            window.MouseDown(centre, MouseButton.Left);
            window.MouseUp(centre, MouseButton.Left);
        }

        public static Color Pixel(WriteableBitmap frame, Point point)
        {
            using var buffer = frame.Lock();
            var bytes = new byte[4];
            Marshal.Copy(buffer.Address + (int)point.Y * buffer.RowBytes + (int)point.X * 4, bytes, 0, 4);
            return buffer.Format == PixelFormat.Rgba8888
                ? Color.FromArgb(bytes[3], bytes[0], bytes[1], bytes[2])
                : Color.FromArgb(bytes[3], bytes[2], bytes[1], bytes[0]);
        }
    }
}
