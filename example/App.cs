/*
 * Starts the desktop app in the Dark theme variant and layers the theme's styles over Avalonia's
 * Simple theme. Initialize adds the styles in order, all built from one shared root service
 * provider. Once the framework is up, a MainWindow becomes the main window, but only under the
 * classic desktop lifetime.
 */
using System;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Styling;
using Avalonia.Themes.Simple;
using CompiledAvaloniaXaml;

namespace Example
{
    /// <summary>
    /// The host's part: Simple theme first, then every part of the theme, each given the provider
    /// that Avalonia's XAML loader hands a compiled populate method.
    /// </summary>
    public class App : Application
    {
        public override void Initialize()
        {
            // Requested before any style is added, so resources resolve for the Dark variant.
            RequestedThemeVariant = ThemeVariant.Dark;
            Styles.Add(new SimpleTheme());
            // Made once with no parent provider and handed to every style builder below.
            var provider = XamlIlRuntimeHelpers.CreateRootServiceProviderV3(null);
            Styles.Add(ThemeStyles.CreateStyles(provider));
            Styles.Add(ThemeStyles.CreateButtonTheme(provider));
            Styles.Add(ThemeStyles.BuildToggleButtonTheme(provider));
            Styles.Add(ThemeStyles.BuildExpanderTheme(provider));
            Styles.Add(ThemeStyles.CreateDropDownTheme(provider));
            Styles.Add(ThemeStyles.CreateDungSpinnerTheme(provider));
            Styles.Add(ThemeStyles.CreateWindowTheme(provider));
            Styles.Add(ThemeStyles.BuildOverlayBoxTheme(provider));
        }

        public override void OnFrameworkInitializationCompleted()
        {
            if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
                desktop.MainWindow = new MainWindow();
            // The main window is assigned before the base call runs.
            base.OnFrameworkInitializationCompleted();
        }

        [STAThread]
        public static void Main(string[] args) =>
            AppBuilder.Configure<App>().UsePlatformDetect().StartWithClassicDesktopLifetime(args);
    }
}
