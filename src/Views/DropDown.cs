using Avalonia.Controls;

namespace SS14.Launcher.Views
{
    /// <summary>
    /// A button that drops its Flyout down when clicked. Its style key is its own type, so only
    /// DropDown styles match it.
    /// </summary>
    public class DropDown : Button
    {
    }
}
