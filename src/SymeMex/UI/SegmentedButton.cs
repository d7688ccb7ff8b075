/*
 * Presents the three submit-message choices as list items in one horizontal row, each carrying its
 * SubmitMessage value in Tag.
 */
using System.Windows;
using System.Windows.Controls;

namespace SymeMex.UI
{
    /// <summary>
    /// The submit-message type as a row of segments; SelectedValue is the chosen SubmitMessage.
    /// </summary>
    public class SegmentedButton : ListBox
    {
        public SegmentedButton()
        {
            // Replaces the list's default vertical panel so the segments sit side by side.
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            ItemsPanel = new ItemsPanelTemplate(panel);
            // SelectedValue becomes the chosen item's Tag, so picking "Custom" yields
            // SubmitMessage.eCustom.
            SelectedValuePath = "Tag";
            Items.Add(new ListBoxItem { Content = "Default", Tag = SubmitMessage.eDefault });
            Items.Add(new ListBoxItem { Content = "None", Tag = SubmitMessage.eNone });
            Items.Add(new ListBoxItem { Content = "Custom", Tag = SubmitMessage.eCustom });
        }
    }
}
